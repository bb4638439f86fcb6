using System;
using System.IO;
using VelvoTec.Utilities;

namespace VelvoTec.Example
{
    /// <summary>
    /// Reads an options JSON file and prints its key form and both normalised forms.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: dotnet run --project example -- FILE");
                return 2;
            }

            string json = File.ReadAllText(args[0]);
            Console.WriteLine("UsesIds: " + OptionIdMapper.UsesIds(json));
            string withIds = OptionIdMapper.NormalizeToIds(json);
            Console.WriteLine(withIds);
            Console.WriteLine(OptionIdMapper.NormalizeToNames(withIds));
            return 0;
        }
    }
}
