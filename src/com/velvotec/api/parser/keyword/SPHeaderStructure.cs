/*
 * Recognises the block structure of stored procedure, function and package headers in a token
 * stream, one database dialect at a time. initParser must run before parse. It rebuilds the shared
 * regex rule list with the general is/as/begin/end rules, picks a dialect subclass whose
 * constructor adds its own rules to that same list, and then sorts the list. parse then matches
 * each token against those rules and lets the dialect's checkSPHeaderStructure decide, through
 * StructureHelper, whether the token opens, continues or closes the enclosing block. All state is
 * held in static fields, so one parser and one rule list serve every caller, and the
 * asFound/beginFound flags carry over between parse calls within one header.
 */
using System.Collections.Generic;
using com.velvotec.api.enums;
using com.velvotec.api.parser.regex;
using com.velvotec.api.tokens.token;

namespace com.velvotec.api.parser.keyword
{
    public class SPHeaderStructure
    {
        protected internal const KG KWG = KG.SP_HEADER_STRUCTURE;
        /// <summary>
        /// Rule list shared by the base class and every dialect subclass; setGeneralMatchRules
        /// replaces it, and each subclass constructor adds to whatever instance it holds at that
        /// moment.
        /// </summary>
        protected internal static MatchRulesRegex tempRexList;
        protected internal static TokenList tokenlist;
        /// <summary>
        /// The single dialect parser chosen by initParser and handed out by getParser.
        /// </summary>
        protected internal static SPHeaderStructure parser;
        /// <summary>
        /// Stack of open block tokens that the caller passes to each parse; checkSPHeaderStructure
        /// pushes new header tokens onto it.
        /// </summary>
        protected internal static IList<Token> structStack;
        /// <summary>
        /// Top of structStack as it stood when parse began, so the dialect checks in that call
        /// still see the enclosing block even if the current token has just been pushed.
        /// </summary>
        protected internal static Token currentStartBlockToken;
        /// <summary>
        /// Token being parsed; the dialect checks read it through this field rather than through a
        /// parameter.
        /// </summary>
        protected internal static Token token;        
        /// <summary>
        /// Passed to gui.ist on each initParser call; when that returns true, the rules and parser
        /// built for it are reused.
        /// </summary>
        protected internal static DB saveCurrentDB;
        /// <summary>
        /// Latches that are set once BEGIN or AS has been accepted in the current header, so later
        /// BEGIN or AS tokens are not checked against those rules again; both are cleared whenever
        /// a new SP_HEADER token is pushed.
        /// </summary>
        protected internal static bool beginFound = false;
        protected internal static bool asFound = false;

        public static void initParser(TokenList tl)
        {
            tokenlist = tl;
            var gui = tokenlist.getGui();
            // When gui.ist(saveCurrentDB) is true, the rule list and parser from the previous call
            // stay as they are and only tokenlist is replaced.
            if (gui.ist(saveCurrentDB))
            {
                return;
            }
            saveCurrentDB = gui.getDb();
            // This must come before a subclass is constructed, because each dialect constructor
            // adds to tempRexList, which this call replaces with a fresh list holding only the
            // four general rules.
            setGeneralMatchRules();

            switch (saveCurrentDB.innerEnumValue)
            {
                case DB.InnerEnum.ORACLE:
                // SAP HANA shares the Oracle rules, and Azure and Snowflake below share the SQL
                // Server rules.
                case DB.InnerEnum.SAPHANA:
                    parser = new Oracle();
                    break;
                case DB.InnerEnum.MYSQL:
                    parser = new MySQL();
                    break;
                case DB.InnerEnum.INFORMIX:
                    parser = new Informix();
                    break;
                case DB.InnerEnum.POSTGRESQL:
                    parser = new PostgreSQL();
                    break;
                case DB.InnerEnum.SQLSERVER:
                case DB.InnerEnum.AZURE:
                case DB.InnerEnum.SNOWFLAKE:
                    parser = new SQLServer();
                    break;
                case DB.InnerEnum.HSQLDB:
                    parser = new HyperSQL();
                    break;
                case DB.InnerEnum.CLICKHOUSE:
                // These dialects, like the default branch, get the base class, which adds no rules
                // beyond the general ones and does no more than push SP_HEADER tokens.
                case DB.InnerEnum.DB2:
                case DB.InnerEnum.BIGQUERY:
                case DB.InnerEnum.NETEZZASQL:
                case DB.InnerEnum.MSACCESS:
                    parser = new SPHeaderStructure();
                    break;
                default:
                    parser = new SPHeaderStructure();
                    break;
            }
            // Sorting happens once, after the general and dialect rules are all in the list.
            tempRexList.getRegexList().Sort();
        }


        /// <summary>
        /// Returns null until initParser has run once.
        /// </summary>
        public static SPHeaderStructure getParser()
        {
            return parser;
        }

        /// <summary>
        /// Gives a header-structure token one line break unless its keyword's match action has an
        /// LbB value set; tokens whose keyword is THEN_EXCEPTION are left untouched. The parameter
        /// shadows the static token field, so this works only on the token passed in.
        /// </summary>
        public virtual void applyRegexActionsDefault(Token token)
        {
            MatchAction ma = token.key.getKeywordMatchActions(KG.SP_HEADER_STRUCTURE);
            if(token.key.getKN() != KN.THEN_EXCEPTION)
            {
                if (ma == null || !ma.getLbB().HasValue)
                {
                    token.lbr.setNbrOfLinebreaks(1);
                }
            }
        }

        /// <summary>
        /// is and as both map to KN.AS, so every dialect check that looks for AS also accepts is.
        /// </summary>
        protected internal static void setGeneralMatchRules()
        {
            tempRexList = new MatchRulesRegex(KG.SP_HEADER_STRUCTURE);
            tempRexList.addStructTemporaryRegex("is$", KN.AS);
            tempRexList.addStructTemporaryRegex("as$", KN.AS);
            tempRexList.addStructTemporaryRegex("begin$", KN.BEGIN);
            tempRexList.addStructTemporaryRegex("end$", KN.END);
        }

        /// <summary>
        /// ss must be non-empty, since its last element is read as the enclosing block. The token
        /// is first matched against tempRexList so that its temporary keyword is set, then the
        /// header check runs, and the anonymous-block check runs last.
        /// </summary>
        public virtual void parse(IList<Token> ss, Token t)
        {
            structStack = ss;
            currentStartBlockToken = structStack[structStack.Count - 1];
            token = t;
            // An as inside CAST(x AS type) is skipped: when the first non-comment token before the
            // bracket is cast, nothing is matched or pushed.
            if (token.eqLc("as") && tokenlist.getFirstNoCommentBeforeBracket(token).eqLc("cast"))
            {
                return;
            }
            tempRexList.match(token);
            checkSPHeaderStructure();
            checkAnonymousStructure();
        }

        protected internal virtual void checkAnonymousStructure() { }

        /// <summary>
        /// Any token that is also in the SP_HEADER group opens a new block: it is pushed and both
        /// latches are cleared, so the AS and BEGIN of the new header are looked for afresh.
        /// Subclasses call this first and then test currentStartBlockToken, which still holds the
        /// block that was on top before the push.
        /// </summary>
        protected internal virtual void checkSPHeaderStructure()
        {
            if (token.isAlso(KG.SP_HEADER))
            {
                structStack.Add(token);
                asFound = false;
                beginFound = false;
            }
        }

        /// <summary>
        /// MySQL routine characteristics are all tagged SPHEADERSTRUCT, so one checkIn handles
        /// every clause; the patterns allow one or more spaces between words, so "reads   sql data"
        /// also matches.
        /// </summary>
        protected internal class MySQL : SPHeaderStructure
        {
            public MySQL() : base()
            {
                tempRexList.addStructTemporaryRegex("returns$", KN.SPHEADERSTRUCT);
                tempRexList.addStructTemporaryRegex("language$", KN.SPHEADERSTRUCT);
                tempRexList.addStructTemporaryRegex("deterministic$", KN.SPHEADERSTRUCT);
                tempRexList.addStructTemporaryRegex("not +deterministic$", KN.SPHEADERSTRUCT);
                tempRexList.addStructTemporaryRegex("sql +security$", KN.SPHEADERSTRUCT);
                tempRexList.addStructTemporaryRegex("comment$", KN.SPHEADERSTRUCT);
                tempRexList.addStructTemporaryRegex("reads +sql +data$", KN.SPHEADERSTRUCT);
                tempRexList.addStructTemporaryRegex("modifies +sql +data$", KN.SPHEADERSTRUCT);
                tempRexList.addStructTemporaryRegex("contains +sql$", KN.SPHEADERSTRUCT);
                tempRexList.addStructTemporaryRegex("no +sql$", KN.SPHEADERSTRUCT);
            }

            protected internal override void checkSPHeaderStructure()
            {
                base.checkSPHeaderStructure();

                if (currentStartBlockToken.isAlso(KN.CREATE_PROCEDURE))
                {
                    // Within a procedure only the first BEGIN is checked; once it is accepted,
                    // later BEGIN tokens are not tested against this rule.
                    if (!beginFound)
                    {
                        beginFound = StructureHelper.checkIn(KG.SP_HEADER_STRUCTURE, KN.BEGIN, MatchAction.ma_1_1_n_1);
                    }
                    StructureHelper.checkIn(KG.SP_HEADER_STRUCTURE, KN.SPHEADERSTRUCT, MatchAction.ma_1_n_n_n, 1);
                    StructureHelper.checkEnd(KG.SP_HEADER_STRUCTURE, KN.END);
                    return;
                }
                if (currentStartBlockToken.isAlso(KN.CREATE_FUNCTION))
                {
                    // Functions have no latch here, so every BEGIN token is checked.
                    StructureHelper.checkIn(KG.SP_HEADER_STRUCTURE, KN.BEGIN, MatchAction.ma_1_1_n_1);
                    StructureHelper.checkIn(KG.SP_HEADER_STRUCTURE, KN.SPHEADERSTRUCT, MatchAction.ma_1_n_n_n);
                    StructureHelper.checkEnd(KG.SP_HEADER_STRUCTURE, KN.END);
                    return;
                }
            }
        }

        /// <summary>
        /// HyperSQL routine characteristics map to SPHEADERSTRUCT and return maps to KN.RETURN;
        /// procedures check only the characteristics, while functions also check RETURN.
        /// </summary>
        protected internal sealed class HyperSQL : SPHeaderStructure
        {
            public HyperSQL() : base()
            {                
                tempRexList.addStructTemporaryRegex("returns$", KN.SPHEADERSTRUCT);
                tempRexList.addStructTemporaryRegex("language$", KN.SPHEADERSTRUCT);
                tempRexList.addStructTemporaryRegex("specific$", KN.SPHEADERSTRUCT);
                tempRexList.addStructTemporaryRegex("external +name$", KN.SPHEADERSTRUCT);
                tempRexList.addStructTemporaryRegex("parameter +style$", KN.SPHEADERSTRUCT);
                tempRexList.addStructTemporaryRegex("no +sql$", KN.SPHEADERSTRUCT);
                tempRexList.addStructTemporaryRegex("contains +sql$", KN.SPHEADERSTRUCT);
                tempRexList.addStructTemporaryRegex("reads +sql +data$", KN.SPHEADERSTRUCT);
                tempRexList.addStructTemporaryRegex("modifies +sql +data$", KN.SPHEADERSTRUCT);
                tempRexList.addStructTemporaryRegex("deterministic$", KN.SPHEADERSTRUCT);
                tempRexList.addStructTemporaryRegex("not +deterministic$", KN.SPHEADERSTRUCT);
                tempRexList.addStructTemporaryRegex("return$", KN.RETURN);
            }

            protected internal override void checkSPHeaderStructure()
            {
                base.checkSPHeaderStructure();

                if (currentStartBlockToken.isAlso(KN.CREATE_PROCEDURE))
                {
                    StructureHelper.checkIn(KG.SP_HEADER_STRUCTURE, KN.SPHEADERSTRUCT, MatchAction.ma_1_n_n_n, 1);
                    return;
                }
                if (currentStartBlockToken.isAlso(KN.CREATE_FUNCTION))
                {
                    StructureHelper.checkIn(KG.SP_HEADER_STRUCTURE, KN.SPHEADERSTRUCT, MatchAction.ma_1_n_n_n, 1);
                    StructureHelper.checkIn(KG.SP_HEADER_STRUCTURE, KN.RETURN, MatchAction.ma_1_n_n_n, 1);
                    return;
                }
            }
        }

        /// <summary>
        /// Here returns is tagged KN.RETURN rather than SPHEADERSTRUCT, and a GO token closes each
        /// kind of block.
        /// </summary>
        protected internal sealed class SQLServer : SPHeaderStructure
        {
            public SQLServer() : base()
            {
                tempRexList.addStructTemporaryRegex("with$", KN.WITH);
                tempRexList.addStructTemporaryRegex("returns$", KN.RETURN);
                tempRexList.addStructTemporaryRegex("go$", KN.GO);
            }

            protected internal override void checkSPHeaderStructure()
            {
                base.checkSPHeaderStructure();

                if (currentStartBlockToken.isAlso(KN.CREATE_PROCEDURE))
                {
                    // Only the first AS of the header is checked, so later AS tokens in the body
                    // are not tested against this rule.
                    if (!asFound)
                    {
                        asFound = StructureHelper.checkIn(KG.SP_HEADER_STRUCTURE, KN.AS, MatchAction.ma_1_1_n_n);                        
                    }
                    StructureHelper.checkEnd(KG.SP_HEADER_STRUCTURE, KN.GO);
                    return;
                }
                if (currentStartBlockToken.isAlso(KN.ALTER_PROCEDURE))
                {
                    if(!asFound)
                    { 
                        asFound = StructureHelper.checkIn(KG.SP_HEADER_STRUCTURE, KN.AS, MatchAction.ma_1_1_n_n);
                    }
                    StructureHelper.checkEnd(KG.SP_HEADER_STRUCTURE, KN.GO);
                    return;
                }
                if (currentStartBlockToken.isAlso(KN.CREATE_FUNCTION))
                {
                    if (!asFound)
                    {
                        asFound = StructureHelper.checkIn(KG.SP_HEADER_STRUCTURE, KN.AS, MatchAction.ma_1_1_n_n);
                    }
                    // RETURN in a function uses its own match action, carrying
                    // NEXT_BR_IN_SAME_STMT_HAS_TOKEN_LIST, instead of one of the shared
                    // MatchAction constants.
                    StructureHelper.checkIn(KG.SP_HEADER_STRUCTURE, KN.RETURN, new MatchAction(1, null, null, null, RegexAction.NEXT_BR_IN_SAME_STMT_HAS_TOKEN_LIST));
                    StructureHelper.checkEnd(KG.SP_HEADER_STRUCTURE, KN.GO);
                    return;
                }
                if (currentStartBlockToken.isAlso(KN.ALTER_FUNCTION))
                {
                    if (!asFound)
                    {
                        asFound = StructureHelper.checkIn(KG.SP_HEADER_STRUCTURE, KN.AS, MatchAction.ma_1_1_n_n);
                    }
                    StructureHelper.checkEnd(KG.SP_HEADER_STRUCTURE, KN.GO);
                    return;
                }
            }
        }

        /// <summary>
        /// Oracle rules add declare, exception, return, when and then; SAP HANA also uses this
        /// class.
        /// </summary>
        protected internal class Oracle : SPHeaderStructure
        {
            protected internal Oracle() : base()
            {
                tempRexList.addStructTemporaryRegex("declare$", KN.DECLARE);
                tempRexList.addStructTemporaryRegex("exception$", KN.EXCEPTION);
                tempRexList.addStructTemporaryRegex("return$", KN.RETURN);
                tempRexList.addStructTemporaryRegex("when$", KN.WHEN);
                tempRexList.addStructTemporaryRegex("then$", KN.THEN);                
            }

            protected internal override void checkAnonymousStructure()
            {
                // DECLARE starts an anonymous block only when the enclosing block is
                // tokenlist.getZero().t0; inside procedures and functions it is handled by checkIn
                // instead.
                if (currentStartBlockToken == tokenlist.getZero().t0)
                {
                    StructureHelper.checkStart(KG.SP_HEADER_STRUCTURE, KN.DECLARE, MatchAction.ma_1_1_n_1);
                }
            }

            protected internal override void checkSPHeaderStructure()
            {
                base.checkSPHeaderStructure();

                if (currentStartBlockToken.isAlso(KN.CREATE_PACKAGE))
                {
                    // For a package only the first AS is checked, which also covers is through the
                    // general is$ rule, and END closes the block.
                    if (!asFound)
                    {
                        asFound = StructureHelper.checkIn(KG.SP_HEADER_STRUCTURE, KN.AS, MatchAction.ma_1_1_n_1);
                    }
                    StructureHelper.checkEnd(KG.SP_HEADER_STRUCTURE, KN.END);
                    return;
                }
                if (currentStartBlockToken.isAlso(KN.CREATE_PROCEDURE))
                {
                    if (!beginFound)
                    {
                        beginFound = StructureHelper.checkIn(KG.SP_HEADER_STRUCTURE, KN.BEGIN, MatchAction.ma_1_1_n_1);
                    }
                    if (!asFound)
                    {
                        asFound = StructureHelper.checkIn(KG.SP_HEADER_STRUCTURE, KN.AS, MatchAction.ma_1_1_n_1);
                    }
                    // Seeing BEGIN also counts as having seen AS, so once the body has started no
                    // later AS is checked. For example, in create procedure p is begin … end, is
                    // sets asFound and begin sets beginFound; a header that reaches begin without
                    // is or as still gets asFound set here.
                    asFound = asFound || beginFound;
                    StructureHelper.checkIn(KG.SP_HEADER_STRUCTURE, KN.EXCEPTION, MatchAction.ma_1_1_n_1);
                    StructureHelper.checkIn(KG.SP_HEADER_STRUCTURE, KN.DECLARE, MatchAction.ma_1_1_n_1);
                    // WHEN and THEN are tagged as exception-handler keywords;
                    // applyRegexActionsDefault then skips THEN_EXCEPTION tokens, so they get no
                    // default line break.
                    StructureHelper.checkIn(KG.SP_HEADER_STRUCTURE, KN.WHEN, KN.WHEN_EXCEPTION, MatchAction.ma_1_n_n_1, 1);
                    StructureHelper.checkIn(KG.SP_HEADER_STRUCTURE, KN.THEN, KN.THEN_EXCEPTION, MatchAction.ma_n_1_n_1, 1);
                    StructureHelper.checkEnd(KG.SP_HEADER_STRUCTURE, KN.END);
                    return;
                }
                if (currentStartBlockToken.isAlso(KN.CREATE_FUNCTION))
                {
                    if (!beginFound)
                    {
                        // asFound is raised in the same step in which BEGIN is accepted, before AS
                        // is checked, so an AS that comes after BEGIN is never tested.
                        beginFound = StructureHelper.checkIn(KG.SP_HEADER_STRUCTURE, KN.BEGIN, MatchAction.ma_1_1_n_1);
                        asFound = asFound || beginFound;
                    }
                    if (!asFound)
                    {
                        asFound = StructureHelper.checkIn(KG.SP_HEADER_STRUCTURE, KN.AS, MatchAction.ma_1_1_n_1);
                    }
                    // RETURN is checked with a null match action; EXCEPTION, WHEN, THEN and
                    // DECLARE are checked with the same match actions as in procedures.
                    StructureHelper.checkIn(KG.SP_HEADER_STRUCTURE, KN.RETURN, null, 1);
                    StructureHelper.checkIn(KG.SP_HEADER_STRUCTURE, KN.EXCEPTION, MatchAction.ma_1_1_n_1);
                    StructureHelper.checkIn(KG.SP_HEADER_STRUCTURE, KN.WHEN, KN.WHEN_EXCEPTION, MatchAction.ma_1_n_n_1, 1);
                    StructureHelper.checkIn(KG.SP_HEADER_STRUCTURE, KN.THEN, KN.THEN_EXCEPTION, MatchAction.ma_n_1_n_1, 1);
                    StructureHelper.checkIn(KG.SP_HEADER_STRUCTURE, KN.DECLARE, MatchAction.ma_1_1_n_1);
                    StructureHelper.checkEnd(KG.SP_HEADER_STRUCTURE, KN.END);
                    return;
                }                
            }
        }

        /// <summary>
        /// PostgreSQL tags language as a header clause and maps returns to KN.RETURN.
        /// </summary>
        protected internal class PostgreSQL : SPHeaderStructure
        {
            protected internal PostgreSQL() : base()
            {
                tempRexList.addStructTemporaryRegex("language$", KN.SPHEADERSTRUCT);
                tempRexList.addStructTemporaryRegex("declare$", KN.DECLARE);
                tempRexList.addStructTemporaryRegex("exception$", KN.EXCEPTION);
                tempRexList.addStructTemporaryRegex("returns$", KN.RETURN);
            }

            protected internal override void checkSPHeaderStructure()
            {
                base.checkSPHeaderStructure();

                if (currentStartBlockToken.isAlso(KN.CREATE_PROCEDURE))
                {
                    if (!beginFound)
                    {
                        beginFound = StructureHelper.checkIn(KG.SP_HEADER_STRUCTURE, KN.BEGIN, MatchAction.ma_1_1_n_1);
                        asFound = asFound || beginFound;
                    }
                    if (!asFound)
                    {
                        asFound = StructureHelper.checkIn(KG.SP_HEADER_STRUCTURE, KN.AS, MatchAction.ma_1_1_n_1);
                    }
                    StructureHelper.checkIn(KG.SP_HEADER_STRUCTURE, KN.SPHEADERSTRUCT, MatchAction.ma_1_n_n_n);
                    StructureHelper.checkIn(KG.SP_HEADER_STRUCTURE, KN.EXCEPTION, MatchAction.ma_1_1_n_1);
                    StructureHelper.checkIn(KG.SP_HEADER_STRUCTURE, KN.DECLARE, MatchAction.ma_1_1_n_1);
                    StructureHelper.checkEnd(KG.SP_HEADER_STRUCTURE, KN.END);
                    return;
                }
                if (currentStartBlockToken.isAlso(KN.CREATE_FUNCTION))
                {
                    if (!beginFound)
                    {
                        // In functions BEGIN is not passed through checkIn; the flag is taken
                        // directly from the token's temporary matched keyword, so it only records
                        // that the body has started.
                        beginFound = token.key.getTempMatchedKeyword().eq(KN.BEGIN);
                        asFound = asFound || beginFound;
                    }
                    if (!asFound)
                    {
                        asFound = StructureHelper.checkIn(KG.SP_HEADER_STRUCTURE, KN.AS, MatchAction.ma_1_1_n_1);
                    }
                    StructureHelper.checkIn(KG.SP_HEADER_STRUCTURE, KN.RETURN, null, 1);
                    StructureHelper.checkIn(KG.SP_HEADER_STRUCTURE, KN.EXCEPTION, MatchAction.ma_1_1_n_1);
                    StructureHelper.checkIn(KG.SP_HEADER_STRUCTURE, KN.DECLARE, MatchAction.ma_1_1_n_1);
                    StructureHelper.checkEnd(KG.SP_HEADER_STRUCTURE, KN.END);
                    return;
                }
            }
        }

        /// <summary>
        /// Informix blocks close on end procedure or end function, matched as two-word patterns;
        /// returning, referencing and specific are tagged as header clauses.
        /// </summary>
        protected internal class Informix : SPHeaderStructure
        {
            protected internal Informix() : base()
            {
                tempRexList.addStructTemporaryRegex("end +procedure$", KN.PROCEDURE_END);
                tempRexList.addStructTemporaryRegex("returning$", KN.SPHEADERSTRUCT);
                tempRexList.addStructTemporaryRegex("referencing$", KN.SPHEADERSTRUCT);
                tempRexList.addStructTemporaryRegex("specific$", KN.SPHEADERSTRUCT);
                tempRexList.addStructTemporaryRegex("end +function$", KN.FUNCTION_END);
            }

            protected internal override void checkSPHeaderStructure()
            {
                base.checkSPHeaderStructure();

                // Procedures check only the closing end procedure; the SPHEADERSTRUCT clauses are
                // checked only for functions.
                if (currentStartBlockToken.isAlso(KN.CREATE_PROCEDURE))
                {
                    StructureHelper.checkEnd(KG.SP_HEADER_STRUCTURE, KN.PROCEDURE_END);
                    return;
                }
                if (currentStartBlockToken.isAlso(KN.CREATE_FUNCTION))
                {
                    StructureHelper.checkIn(KG.SP_HEADER_STRUCTURE, KN.SPHEADERSTRUCT, null, 1);
                    StructureHelper.checkEnd(KG.SP_HEADER_STRUCTURE, KN.FUNCTION_END);
                    return;
                }
            }
        }
    }
}
