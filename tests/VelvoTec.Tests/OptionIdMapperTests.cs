/*
 * Exercises OptionIdMapper, which translates option names such as LBA_SELECT to IDs such as ID148
 * and back, both for single values and for all top-level keys of a JSON object. The tests pin down
 * the casing rules, the handling of the startList and endList markers, the pass-through of unknown
 * keys and non-JSON text, and when a string is returned untouched by reference.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using VelvoTec.Utilities;
using Xunit;

namespace VelvoTec.Tests
{
    public class OptionIdMapperTests
    {
        [Fact]
        public void LookupMapsNameToIdAndBackInEitherCasing()
        {
            Assert.Equal("ID148", OptionIdMapper.GetIdFromName("LBA_SELECT"));
            Assert.Equal("ID148", OptionIdMapper.GetIdFromName("lba_select"));
            Assert.Equal("LBA_SELECT", OptionIdMapper.GetNameFromId("ID148"));
            Assert.Equal("LBA_SELECT", OptionIdMapper.GetNameFromId("id148"));
        }

        [Fact]
        public void LookupGivesNullForNullAndUnknown()
        {
            Assert.Null(OptionIdMapper.GetIdFromName(null));
            Assert.Null(OptionIdMapper.GetIdFromName("NO_SUCH_OPTION"));
            Assert.Null(OptionIdMapper.GetNameFromId(null));
            // ID095 and ID096 are the gap in the numbering.
            Assert.Null(OptionIdMapper.GetNameFromId("ID095"));
        }

        [Fact]
        public void ConvertNamesToIdsMapsKeysLowercasesMarkersAndKeepsUnknown()
        {
            var result = JObject.Parse(OptionIdMapper.ConvertNamesToIds(
                "{\"startList\":1,\"lba_select\":true,\"myKey\":\"x\",\"EndList\":2}"));

            // Keys keep their order: the markers become lowercase, lba_select maps to ID148, the
            // unknown myKey stays as written, and the values are unchanged.
            Assert.Equal(new[] { "startlist", "ID148", "myKey", "endlist" }, PropertyNames(result));
            Assert.True((bool)result["ID148"]);
            Assert.Equal("x", (string)result["myKey"]);
            Assert.Equal(2, (int)result["endlist"]);
        }

        [Fact]
        public void ConvertIdsToNamesMapsKeysLowercasesMarkersAndKeepsUnknown()
        {
            var result = JObject.Parse(OptionIdMapper.ConvertIdsToNames(
                "{\"STARTLIST\":1,\"id003\":\"upper\",\"ID095\":5,\"endList\":2}"));

            // id003 matches in any casing, while the unmapped ID095 passes through unchanged.
            Assert.Equal(new[] { "startlist", "CASE_KEYWORDS", "ID095", "endlist" }, PropertyNames(result));
            Assert.Equal("upper", (string)result["CASE_KEYWORDS"]);
            Assert.Equal(5, (int)result["ID095"]);
        }

        [Fact]
        public void ConversionReturnsInputUnchangedWhenItIsNotAJsonObject()
        {
            string input = "not json";
            // Assert.Same demands the very same string instance, not an equal copy.
            Assert.Same(input, OptionIdMapper.ConvertNamesToIds(input));
            Assert.Same(input, OptionIdMapper.ConvertIdsToNames(input));
        }

        [Fact]
        public void UsesIdsIsDecidedByTheFirstDecisiveKey()
        {
            // startList and other decide nothing, so id148 settles the answer as true even though
            // a name follows it.
            Assert.True(OptionIdMapper.UsesIds("{\"startList\":1,\"other\":2,\"id148\":true,\"LBA_SELECT\":true}"));
            // Here LBA_SELECT comes first, so the later ID148 does not change the answer.
            Assert.False(OptionIdMapper.UsesIds("{\"other\":2,\"LBA_SELECT\":true,\"ID148\":true}"));
            // With no mapped key at all, the answer is false.
            Assert.False(OptionIdMapper.UsesIds("{\"startList\":1,\"other\":2,\"endList\":3}"));
            Assert.False(OptionIdMapper.UsesIds("not json"));
        }

        [Fact]
        public void NormalizeConvertsToTheWantedForm()
        {
            string withIds = OptionIdMapper.NormalizeToIds("{\"LBA_SELECT\":true}");
            Assert.Equal(new[] { "ID148" }, PropertyNames(JObject.Parse(withIds)));

            string withNames = OptionIdMapper.NormalizeToNames(withIds);
            Assert.Equal(new[] { "LBA_SELECT" }, PropertyNames(JObject.Parse(withNames)));
        }

        [Fact]
        public void NormalizeReturnsTheSameStringWhenAlreadyInTheWantedForm()
        {
            string withIds = "{\"ID148\":true}";
            string withNames = "{\"LBA_SELECT\":true}";

            // The same reference means the input was returned as it was, rather than parsed and
            // rewritten.
            Assert.Same(withIds, OptionIdMapper.NormalizeToIds(withIds));
            Assert.Same(withNames, OptionIdMapper.NormalizeToNames(withNames));
        }

        private static string[] PropertyNames(JObject obj)
        {
            // Properties come back in document order, so the array comparisons also check key
            // order.
            return obj.Properties().Select(prop => prop.Name).ToArray();
        }
    }
}
