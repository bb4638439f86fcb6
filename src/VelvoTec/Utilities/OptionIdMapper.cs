/*
 * Translates option-settings JSON between two key schemes, descriptive option names and
 * five-character "ID" codes. It uses one hard-coded name-to-ID table, plus a reverse table built
 * from it when the class is first used. GetIdFromName and GetNameFromId each do a single lookup,
 * and ConvertNamesToIds and ConvertIdsToNames rebuild a JSON object key by key with those lookups,
 * leaving startList, endList and unrecognised keys unmapped. UsesIds guesses the scheme from the
 * first decisive key, and the two Normalize methods use that guess to decide whether to convert at
 * all. Unparseable JSON is never rejected: each JSON method falls back to returning its input
 * unchanged, or false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace VelvoTec.Utilities
{
    /// <summary>
    /// Maps between option names (e.g., "LBA_SELECT") and numeric IDs (e.g., "ID148").
    /// Used for processing option data that may use either format.
    /// </summary>
    public static class OptionIdMapper
    {
        // The complete mapping from option names to IDs
        private static readonly Dictionary<string, string> NameToId = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            //RELEASE_GUI
            { "RELEASE_GUI", "ID000" },
    
            //OUTPUT_LANGUAGE
            { "OUTPUT_LANGUAGE", "ID001" },
    
            //GEN_NBR_SPACES_INDENT
            { "GEN_NBR_SPACES_INDENT", "ID002" },
    
            //CASE_KEYWORDS
            { "CASE_KEYWORDS", "ID003" },
    
            //GEN_NBR_SP_TAB
            { "GEN_NBR_SP_TAB", "ID004" },
    
            //GEN_SQL_AUTO_IND
            { "GEN_SQL_AUTO_IND", "ID005" },
    
            //EDIT_DEL_SPACES
            { "EDIT_DEL_SPACES", "ID006" },
    
            //SRCE_QUOTECHAR
            { "SRCE_QUOTECHAR", "ID007" },
    
            //IND_DOUBLEMASTERKEYWORD
            { "IND_DOUBLEMASTERKEYWORD", "ID008" },
    
            //GEN_ALWAYS_EXTRACT
            { "GEN_ALWAYS_EXTRACT", "ID009" },
    
            //GEN_ALWAYS_GENERATE
            { "GEN_ALWAYS_GENERATE", "ID010" },
    
            //LB_DOUBLEUNION
            { "LB_DOUBLEUNION", "ID011" },
    
            //LBB_COMMA
            { "LBB_COMMA", "ID012" },
    
            //LBA_COMMA
            { "LBA_COMMA", "ID013" },
    
            //LBB_AND
            { "LBB_AND", "ID014" },
    
            //LBA_AND
            { "LBA_AND", "ID015" },
    
            //LBA_SELECTBRACKET
            { "LBA_SELECTBRACKET", "ID016" },
    
            //LBA_CONDITIONBRACKET
            { "LBA_CONDITIONBRACKET", "ID017" },
    
            //GEN_DECIMALPOINT_IS_COMMA
            { "GEN_DECIMALPOINT_IS_COMMA", "ID018" },
    
            //EDIT_GENERATE_CODE
            { "EDIT_GENERATE_CODE", "ID019" },
    
            //SRCE_IS_ENCLOSED
            { "SRCE_IS_ENCLOSED", "ID020" },
    
            //SRCE_IS_ENCLOSED_CHAR
            { "SRCE_IS_ENCLOSED_CHAR", "ID021" },
    
            //LB_PAGEWIDTH
            { "LB_PAGEWIDTH", "ID022" },
    
            //COLOR_SQL
            { "COLOR_SQL", "ID023" },
    
            //IND_IF_THEN
            { "IND_IF_THEN", "ID024" },
    
            //IND_IF_ELSE
            { "IND_IF_ELSE", "ID025" },
    
            //LBB_CASE
            { "LBB_CASE", "ID026" },
    
            //LB_WIDTH_SMALL_SQL
            { "LB_WIDTH_SMALL_SQL", "ID027" },
    
            //IND_AFT_SELECTBR
            { "IND_AFT_SELECTBR", "ID028" },
    
            //EDIT_USE_TABS_INDENT
            { "EDIT_USE_TABS_INDENT", "ID029" },
    
            //IND_BEGIN_END
            { "IND_BEGIN_END", "ID030" },
    
            //ALI_EQUAL
            { "ALI_EQUAL", "ID031" },
    
            //ALI_OPERATOR
            { "ALI_OPERATOR", "ID032" },
    
            //SRCE_DB
            { "SRCE_DB", "ID033" },
    
            //ALI_RIGHTKEYWORD
            { "ALI_RIGHTKEYWORD", "ID034" },
    
            //EDIT_DEL_COMMENT
            { "EDIT_DEL_COMMENT", "ID035" },
    
            //WHSP_BRACKET
            { "WHSP_BRACKET", "ID036" },
    
            //LBA_IF
            { "LBA_IF", "ID037" },
    
            //LBB_IF_THEN
            { "LBB_IF_THEN", "ID038" },
    
            //LBA_IF_THEN
            { "LBA_IF_THEN", "ID039" },
    
            //WHSP_COMMA
            { "WHSP_COMMA", "ID040" },
    
            //LBA_IF_ELSE
            { "LBA_IF_ELSE", "ID041" },
    
            //LBA_CASE
            { "LBA_CASE", "ID042" },
    
            //LBA_CASE_WHEN
            { "LBA_CASE_WHEN", "ID043" },
    
            //LBB_CASE_END
            { "LBB_CASE_END", "ID044" },
    
            //WHSP_EQUAL
            { "WHSP_EQUAL", "ID045" },
    
            //LBA_CASE_THEN
            { "LBA_CASE_THEN", "ID046" },
    
            //LBA_CASE_ELSE
            { "LBA_CASE_ELSE", "ID047" },
    
            //IND_CASE_WHEN
            { "IND_CASE_WHEN", "ID048" },
    
            //ALI_AS
            { "ALI_AS", "ID049" },
    
            //ALI_COMMENT
            { "ALI_COMMENT", "ID050" },
    
            //ALI_DECLARATION
            { "ALI_DECLARATION", "ID051" },
    
            //LBB_CASE_THEN
            { "LBB_CASE_THEN", "ID052" },
    
            //LBB_CASE_ELSE
            { "LBB_CASE_ELSE", "ID053" },
    
            //MY_VARIABLENAME
            { "MY_VARIABLENAME", "ID054" },
    
            //LBB_CASE_WHEN
            { "LBB_CASE_WHEN", "ID055" },
    
            //LBB_CASE_ANDOR
            { "LBB_CASE_ANDOR", "ID056" },
    
            //EDIT_REPL_COMMENT
            { "EDIT_REPL_COMMENT", "ID057" },
    
            //LBB_CONCAT
            { "LBB_CONCAT", "ID058" },
    
            //LBA_CONCAT
            { "LBA_CONCAT", "ID059" },
    
            //ALI_CONCAT
            { "ALI_CONCAT", "ID060" },
    
            //LBA_CASE_ANDOR
            { "LBA_CASE_ANDOR", "ID061" },
    
            //LBB_JOIN_ON
            { "LBB_JOIN_ON", "ID062" },
    
            //LBB_JOIN
            { "LBB_JOIN", "ID063" },
    
            //SP_LB_NBR_COMMASPERLINE
            { "SP_LB_NBR_COMMASPERLINE", "ID064" },
    
            //LB_NBR_COMMASPERLINE
            { "LB_NBR_COMMASPERLINE", "ID065" },
    
            //ALI_COMMA
            { "ALI_COMMA", "ID066" },
    
            //LB_WIDTH_SMALL_CASE
            { "LB_WIDTH_SMALL_CASE", "ID067" },
    
            //IND_JOIN
            { "IND_JOIN", "ID068" },
    
            //IND_AFT_CONDITIONBR
            { "IND_AFT_CONDITIONBR", "ID069" },
    
            //IND_INITIALVALUE
            { "IND_INITIALVALUE", "ID070" },
    
            //SRCE_USE_ESCAPECHARACTER
            { "SRCE_USE_ESCAPECHARACTER", "ID071" },
    
            //EDIT_DELETE_EMPTYLINES
            { "EDIT_DELETE_EMPTYLINES", "ID072" },
    
            //ALI_ASPOSITION
            { "ALI_ASPOSITION", "ID073" },
    
            //ALI_ASPOSITIONVALUE
            { "ALI_ASPOSITIONVALUE", "ID074" },
    
            //WHSP_NONE_SQUARE_BRACKET
            { "WHSP_NONE_SQUARE_BRACKET", "ID075" },
    
            //LBB_LINECOMMENT
            { "LBB_LINECOMMENT", "ID076" },
    
            //LBB_BLOCKCOMMENT
            { "LBB_BLOCKCOMMENT", "ID077" },
    
            //SP_LBB_COMMA
            { "SP_LBB_COMMA", "ID078" },
    
            //SP_LBA_COMMA
            { "SP_LBA_COMMA", "ID079" },
    
            //LB_NBR_COMMASINLIST
            { "LB_NBR_COMMASINLIST", "ID080" },
    
            //EDIT_REPL_HOSTVARIABLE
            { "EDIT_REPL_HOSTVARIABLE", "ID081" },
    
            //EDIT_REMOVEBRACKETS
            { "EDIT_REMOVEBRACKETS", "ID082" },
    
            //LB_ONELINESQL
            { "LB_ONELINESQL", "ID083" },
    
            //IND_AUTO_1STLINE
            { "IND_AUTO_1STLINE", "ID084" },
    
            //IND_CASE_THEN
            { "IND_CASE_THEN", "ID085" },
    
            //IND_CASE_ELSE
            { "IND_CASE_ELSE", "ID086" },
    
            //LBB_SELECTBRACKET
            { "LBB_SELECTBRACKET", "ID087" },
    
            //LBB_CONDITIONBRACKET
            { "LBB_CONDITIONBRACKET", "ID088" },
    
            //LBB_CLOSESELECTBRACKET
            { "LBB_CLOSESELECTBRACKET", "ID089" },
    
            //LBA_CLOSESELECTBRACKET
            { "LBA_CLOSESELECTBRACKET", "ID090" },
    
            //LBB_CLOSECONDITIONBRACKET
            { "LBB_CLOSECONDITIONBRACKET", "ID091" },
    
            //LBA_CLOSECONDITIONBRACKET
            { "LBA_CLOSECONDITIONBRACKET", "ID092" },
    
            //SP_LBB_OPENCONDITIONBR
            { "SP_LBB_OPENCONDITIONBR", "ID093" },
    
            //SP_LBA_OPENCONDITIONBR
            { "SP_LBA_OPENCONDITIONBR", "ID094" },
    
            //SP_IND_CONDITIONBR
            { "SP_IND_CONDITIONBR", "ID097" },
    
            //SP_LBB_CLOSECONDITIONBR
            { "SP_LBB_CLOSECONDITIONBR", "ID098" },
    
            //SP_LBA_CLOSECONDITIONBR
            { "SP_LBA_CLOSECONDITIONBR", "ID099" },
    
            //SP_LBB_OPENPARMBRACKET
            { "SP_LBB_OPENPARMBRACKET", "ID100" },
    
            //SP_LBA_OPENPARMBRACKET
            { "SP_LBA_OPENPARMBRACKET", "ID101" },
    
            //SP_IND_PARMBRACKET
            { "SP_IND_PARMBRACKET", "ID102" },
    
            //SP_LBB_CLOSEPARMBRACKET
            { "SP_LBB_CLOSEPARMBRACKET", "ID103" },
    
            //SP_LBA_CLOSEPARMBRACKET
            { "SP_LBA_CLOSEPARMBRACKET", "ID104" },
    
            //NOFORMATBETWEEN
            { "NOFORMATBETWEEN", "ID105" },
    
            //NOFORMATSTART
            { "NOFORMATSTART", "ID106" },
    
            //NOFORMATEND
            { "NOFORMATEND", "ID107" },
    
            //LBB_OPENINSERTBRACKET
            { "LBB_OPENINSERTBRACKET", "ID108" },
    
            //LBA_OPENINSERTBRACKET
            { "LBA_OPENINSERTBRACKET", "ID109" },
    
            //LBB_CLOSEINSERTBRACKET
            { "LBB_CLOSEINSERTBRACKET", "ID110" },
    
            //LBA_CLOSEINSERTBRACKET
            { "LBA_CLOSEINSERTBRACKET", "ID111" },
    
            //IND_INSERTBRACKET
            { "IND_INSERTBRACKET", "ID112" },
    
            //CASE_KEYWORDLIST
            { "CASE_KEYWORDLIST", "ID113" },
    
            //VARIABLETYPES
            { "VARIABLETYPES", "ID114" },
    
            //ALI_LEFTPARACOMMENT
            { "ALI_LEFTPARACOMMENT", "ID115" },
    
            //IND_PARACOMMENT
            { "IND_PARACOMMENT", "ID116" },
    
            //LBB_OPENCASEBRACKET
            { "LBB_OPENCASEBRACKET", "ID117" },
    
            //LBA_OPENCASEBRACKET
            { "LBA_OPENCASEBRACKET", "ID118" },
    
            //LBB_CLOSECASEBRACKET
            { "LBB_CLOSECASEBRACKET", "ID119" },
    
            //LBA_CLOSECASEBRACKET
            { "LBA_CLOSECASEBRACKET", "ID120" },
    
            //IND_CASEBRACKET
            { "IND_CASEBRACKET", "ID121" },
    
            //ALI_MOVE_COMMALEFT
            { "ALI_MOVE_COMMALEFT", "ID122" },
    
            //WHSP_1AFTERCOMMA
            { "WHSP_1AFTERCOMMA", "ID123" },
    
            //COLOR_MASTERKEYWORD_RGB
            { "COLOR_MASTERKEYWORD_RGB", "ID124" },
    
            //COLOR_LINECOMMENT_RGB
            { "COLOR_LINECOMMENT_RGB", "ID125" },
    
            //COLOR_BLOCKCOMMENT_RGB
            { "COLOR_BLOCKCOMMENT_RGB", "ID126" },
    
            //COLOR_CASE_RGB
            { "COLOR_CASE_RGB", "ID127" },
    
            //COLOR_LITERAL_RGB
            { "COLOR_LITERAL_RGB", "ID128" },
    
            //COLOR_RESERVEDWORD_RGB
            { "COLOR_RESERVEDWORD_RGB", "ID129" },
    
            //COLOR_STRUCTUREKEYWORD_RGB
            { "COLOR_STRUCTUREKEYWORD_RGB", "ID130" },
    
            //IND_JOINON
            { "IND_JOINON", "ID131" },
    
            //COMMENTHOSTVARIABLE
            { "COMMENTHOSTVARIABLE", "ID132" },
    
            //COLOR_WHITESPACES
            { "COLOR_WHITESPACES", "ID133" },
    
            //COLOR_IF_RGB
            { "COLOR_IF_RGB", "ID134" },
    
            //LB_STACKLISTGROUPBY
            { "LB_STACKLISTGROUPBY", "ID135" },
    
            //LB_STACKLISTORDERBY
            { "LB_STACKLISTORDERBY", "ID136" },
    
            //ALI_ASSOCIATIONOPERATOR
            { "ALI_ASSOCIATIONOPERATOR", "ID137" },
    
            //SP_LBB_HEADER
            { "SP_LBB_HEADER", "ID138" },
    
            //SP_ALI_EQUAL
            { "SP_ALI_EQUAL", "ID139" },
    
            //SP_ALI_ASSIGNMENT
            { "SP_ALI_ASSIGNMENT", "ID140" },
    
            //EDIT_REPL_SINGLEQUOTE
            { "EDIT_REPL_SINGLEQUOTE", "ID141" },
    
            //LBA_WHERE
            { "LBA_WHERE", "ID142" },
    
            //LBA_FROM
            { "LBA_FROM", "ID143" },
    
            //LBA_ORDERBY
            { "LBA_ORDERBY", "ID144" },
    
            //LBA_GROUPBY
            { "LBA_GROUPBY", "ID145" },
    
            //LBA_JOIN
            { "LBA_JOIN", "ID146" },
    
            //LBA_JOIN_ON
            { "LBA_JOIN_ON", "ID147" },
    
            //LBA_SELECT
            { "LBA_SELECT", "ID148" },
    
            //LB_NBR_COMMASINSERTPERLINE
            { "LB_NBR_COMMASINSERTPERLINE", "ID149" },
    
            //LBA_UPDATE
            { "LBA_UPDATE", "ID150" },
    
            //LBA_DELETE
            { "LBA_DELETE", "ID151" },
    
            //LBB_SEMIKOLON
            { "LBB_SEMIKOLON", "ID152" },
    
            //LBA_HAVING
            { "LBA_HAVING", "ID153" },
    
            //EDIT_REPL_PARACOMMENT
            { "EDIT_REPL_PARACOMMENT", "ID154" },
    
            //LBA_SEMIKOLON_DOUBLE
            { "LBA_SEMIKOLON_DOUBLE", "ID155" },
    
            //ALI_JOINON_AND_TO_ON
            { "ALI_JOINON_AND_TO_ON", "ID156" },
    
            //CASE_STATEMENT
            { "CASE_STATEMENT", "ID157" },
    
            //CASE_NONKEYWORDS
            { "CASE_NONKEYWORDS", "ID158" },
    
            //LBA_INTO
            { "LBA_INTO", "ID159" },
    
            //DELIMITER1
            { "DELIMITER1", "ID160" },
    
            //FIRSTLINEPREFIX
            { "FIRSTLINEPREFIX", "ID161" },
    
            //FIRSTLINESUFFIX
            { "FIRSTLINESUFFIX", "ID162" },
    
            //BODYLINEPREFIX
            { "BODYLINEPREFIX", "ID163" },
    
            //BODYLINESUFFIX
            { "BODYLINESUFFIX", "ID164" },
    
            //LASTLINEPREFIX
            { "LASTLINEPREFIX", "ID165" },
    
            //LASTLINESUFFIX
            { "LASTLINESUFFIX", "ID166" },
    
            //LBB_LASTLINESUFFIX
            { "LBB_LASTLINESUFFIX", "ID167" },
    
            //DELIMITER2
            { "DELIMITER2", "ID168" },
    
            //DELIMITER3
            { "DELIMITER3", "ID169" },
    
            //NOFORMATWHOLESQL
            { "NOFORMATWHOLESQL", "ID170" },
    
            //COLOR_STANDARD_RGB
            { "COLOR_STANDARD_RGB", "ID171" },
    
            //LBB_WHERE_AND
            { "LBB_WHERE_AND", "ID172" },
    
            //LBA_WHERE_AND
            { "LBA_WHERE_AND", "ID173" },
    
            //IND_WHERE_AND
            { "IND_WHERE_AND", "ID174" },
    
            //LBB_HAVING_AND
            { "LBB_HAVING_AND", "ID175" },
    
            //LBA_HAVING_AND
            { "LBA_HAVING_AND", "ID176" },
    
            //IND_HAVING_AND
            { "IND_HAVING_AND", "ID177" },
    
            //LBB_JOINON_AND
            { "LBB_JOINON_AND", "ID178" },
    
            //LBA_JOINON_AND
            { "LBA_JOINON_AND", "ID179" },
    
            //IND_JOINON_AND
            { "IND_JOINON_AND", "ID180" },
    
            //ALI_MOVE_COMMALEFTBORDER
            { "ALI_MOVE_COMMALEFTBORDER", "ID181" },
    
            //LBB_FROM
            { "LBB_FROM", "ID182" },
    
            //LBB_WHERE
            { "LBB_WHERE", "ID183" },
    
            //LBB_HAVING
            { "LBB_HAVING", "ID184" },
    
            //LBB_INTO
            { "LBB_INTO", "ID185" },
    
            //LBB_GROUPBY
            { "LBB_GROUPBY", "ID186" },
    
            //LBB_ORDERBY
            { "LBB_ORDERBY", "ID187" },
    
            //LBB_OPENCREATEBRACKET
            { "LBB_OPENCREATEBRACKET", "ID188" },
    
            //LBA_OPENCREATEBRACKET
            { "LBA_OPENCREATEBRACKET", "ID189" },
    
            //LBB_CLOSECREATEBRACKET
            { "LBB_CLOSECREATEBRACKET", "ID190" },
    
            //LBA_CLOSECREATEBRACKET
            { "LBA_CLOSECREATEBRACKET", "ID191" },
    
            //IND_CREATEBRACKETINSIDE
            { "IND_CREATEBRACKETINSIDE", "ID192" },
    
            //IND_CREATEBRACKETOUTSIDE
            { "IND_CREATEBRACKETOUTSIDE", "ID193" },
    
            //MY_FUNCTIONKEYWORDLIST
            { "MY_FUNCTIONKEYWORDLIST", "ID194" },
    
            //MY_CREATEKEYWORDLIST
            { "MY_CREATEKEYWORDLIST", "ID195" },
    
            //LB_NBR_COMMASINFUNCTIONLIST_L1
            { "LB_NBR_COMMASINFUNCTIONLIST_L1", "ID196" },
    
            //LB_NBR_COMMASINFUNCTIONLIST
            { "LB_NBR_COMMASINFUNCTIONLIST", "ID197" },
    
            //ALI_COMMA_FUNCTIONLIST
            { "ALI_COMMA_FUNCTIONLIST", "ID198" },
    
            //MY_FUNCTIONKEYWORDLIST2
            { "MY_FUNCTIONKEYWORDLIST2", "ID199" },
    
            //LB_NBR_COMMASINFUNCTIONLIST2_L1
            { "LB_NBR_COMMASINFUNCTIONLIST2_L1", "ID200" },
    
            //LB_NBR_COMMASINFUNCTIONLIST2
            { "LB_NBR_COMMASINFUNCTIONLIST2", "ID201" },
    
            //ALI_COMMA_FUNCTIONLIST2
            { "ALI_COMMA_FUNCTIONLIST2", "ID202" },
    
            //MY_FUNCTIONKEYWORDLIST3
            { "MY_FUNCTIONKEYWORDLIST3", "ID203" },
    
            //LB_NBR_COMMASINFUNCTIONLIST3_L1
            { "LB_NBR_COMMASINFUNCTIONLIST3_L1", "ID204" },
    
            //LB_NBR_COMMASINFUNCTIONLIST3
            { "LB_NBR_COMMASINFUNCTIONLIST3", "ID205" },
    
            //ALI_COMMA_FUNCTIONLIST3
            { "ALI_COMMA_FUNCTIONLIST3", "ID206" },
    
            //LBB_COMMAINSERT
            { "LBB_COMMAINSERT", "ID207" },
    
            //LBA_COMMAINSERT
            { "LBA_COMMAINSERT", "ID208" },
    
            //LBB_COMMAUPDATE
            { "LBB_COMMAUPDATE", "ID209" },
    
            //LBA_COMMAUPDATE
            { "LBA_COMMAUPDATE", "ID210" },
    
            //LBB_SET_UPDATE
            { "LBB_SET_UPDATE", "ID211" },
    
            //LBA_SET_UPDATE
            { "LBA_SET_UPDATE", "ID212" },
    
            //LBA_MERGE
            { "LBA_MERGE", "ID213" },
    
            //LBB_MERGE_USING
            { "LBB_MERGE_USING", "ID214" },
    
            //LBA_MERGE_USING
            { "LBA_MERGE_USING", "ID215" },
    
            //LBB_MERGE_ON
            { "LBB_MERGE_ON", "ID216" },
    
            //LBA_MERGE_ON
            { "LBA_MERGE_ON", "ID217" },
    
            //LBB_MERGEON_AND
            { "LBB_MERGEON_AND", "ID218" },
    
            //LBA_MERGEON_AND
            { "LBA_MERGEON_AND", "ID219" },
    
            //IND_MERGEON_AND
            { "IND_MERGEON_AND", "ID220" },
    
            //LBB_MERGEWHEN_AND
            { "LBB_MERGEWHEN_AND", "ID221" },
    
            //LBA_MERGEWHEN_AND
            { "LBA_MERGEWHEN_AND", "ID222" },
    
            //IND_MERGEWHEN_AND
            { "IND_MERGEWHEN_AND", "ID223" },
    
            //LBB_MERGEWHEN_THEN
            { "LBB_MERGEWHEN_THEN", "ID224" },
    
            //LBB_FUNCTIONLIST1_OPENBRACKET
            { "LBB_FUNCTIONLIST1_OPENBRACKET", "ID225" },
    
            //LBB_FUNCTIONLIST2_OPENBRACKET
            { "LBB_FUNCTIONLIST2_OPENBRACKET", "ID226" },
    
            //LBB_FUNCTIONLIST3_OPENBRACKET
            { "LBB_FUNCTIONLIST3_OPENBRACKET", "ID227" },
    
            //LBA_FUNCTIONLIST1_OPENBRACKET
            { "LBA_FUNCTIONLIST1_OPENBRACKET", "ID228" },
    
            //LBA_FUNCTIONLIST2_OPENBRACKET
            { "LBA_FUNCTIONLIST2_OPENBRACKET", "ID229" },
    
            //LBA_FUNCTIONLIST3_OPENBRACKET
            { "LBA_FUNCTIONLIST3_OPENBRACKET", "ID230" },
    
            //IND_FUNCTIONLIST1
            { "IND_FUNCTIONLIST1", "ID231" },
    
            //IND_FUNCTIONLIST2
            { "IND_FUNCTIONLIST2", "ID232" },
    
            //IND_FUNCTIONLIST3
            { "IND_FUNCTIONLIST3", "ID233" },
    
            //LBB_OPENANALYTICBRACKET
            { "LBB_OPENANALYTICBRACKET", "ID234" },
    
            //LBA_OPENANALYTICBRACKET
            { "LBA_OPENANALYTICBRACKET", "ID235" },
    
            //LBB_CLOSEANALYTICBRACKET
            { "LBB_CLOSEANALYTICBRACKET", "ID236" },
    
            //LBA_CLOSEANALYTICBRACKET
            { "LBA_CLOSEANALYTICBRACKET", "ID237" },
    
            //IND_ANALYTICBRACKETINSIDE
            { "IND_ANALYTICBRACKETINSIDE", "ID238" },
    
            //IND_ANALYTICBRACKETOUTSIDE
            { "IND_ANALYTICBRACKETOUTSIDE", "ID239" },
    
            //LBB_ANALYTICPARTITIONBY
            { "LBB_ANALYTICPARTITIONBY", "ID240" },
    
            //LB_STACKANALYTIC
            { "LB_STACKANALYTIC", "ID241" },

            //ALI_MOVE_COMMALEFTONE
            { "ALI_MOVE_COMMALEFTONE", "ID242" },

            //SP_LBB_COMMA_STATEMENT
            { "SP_LBB_COMMA_STATEMENT", "ID243" },

            //SP_LBA_COMMA_STATEMENT
            { "SP_LBA_COMMA_STATEMENT", "ID244" },

            //SP_ALI_MOVE_COMMALEFT_PARM
            { "SP_ALI_MOVE_COMMALEFT_PARM", "ID245" },

            //SP_ALI_MOVE_COMMALEFTONE_PARM
            { "SP_ALI_MOVE_COMMALEFTONE_PARM", "ID246" },

            //SP_ALI_MOVE_COMMALEFT_STMT
            { "SP_ALI_MOVE_COMMALEFT_STMT", "ID247" },

            //SP_ALI_MOVE_COMMALEFTONE_STMT
            { "SP_ALI_MOVE_COMMALEFTONE_STMT", "ID248" },

            //LBB_COMMA_DDL
            { "LBB_COMMA_DDL", "ID249" },

            //LBA_COMMA_DDL
            { "LBA_COMMA_DDL", "ID250" },

            //ALI_MOVE_COMMALEFT_DDL
            { "ALI_MOVE_COMMALEFT_DDL", "ID251" },

            //ALI_MOVE_COMMALEFTONE_DDL
            { "ALI_MOVE_COMMALEFTONE_DDL", "ID252" },

            //IND_NOFORMAT
            { "IND_NOFORMAT", "ID253" },

            //IND_CASE_ANDOR
            { "IND_CASE_ANDOR", "ID254" }
        };

        // Reverse mapping from ID to name
        private static readonly Dictionary<string, string> IdToName = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Field initializers run before this static constructor body, so NameToId is already
        /// filled and IdToName is empty when the loop starts. The table is a collection
        /// initializer, so two entries with equal names, or names differing only by case, would
        /// make Add throw during type initialisation. Every later call into the class would then
        /// throw TypeInitializationException.
        /// </summary>
        static OptionIdMapper()
        {
            // Build reverse mapping
            foreach (var kvp in NameToId)
            {
                // The indexer overwrites instead of throwing, so if two names were ever given the
                // same ID, the later-enumerated name would be the only one GetNameFromId returns.
                // IDs compare case-insensitively here too, so "id148" and "ID148" are one key. The
                // table skips some numbers (there is no ID095 or ID096), and GetNameFromId maps
                // those back to nothing.
                IdToName[kvp.Value] = kvp.Key;
            }
        }

        /// <summary>
        /// Gets the ID for an option name. Returns null if not found.
        /// </summary>
        public static string GetIdFromName(string name)
        {
            // Guards the ToUpperInvariant call below, which would throw on a null name; empty is
            // treated the same way and also gives null.
            if (string.IsNullOrEmpty(name))
                return null;

            string id;
            // Upper-casing is not needed for the match itself, because the dictionary's comparer
            // already ignores case. Either way "lba_select" becomes "LBA_SELECT" and yields
            // "ID148", while an unknown name such as "FOO", or a key that is already an ID, yields
            // null.
            return NameToId.TryGetValue(name.ToUpperInvariant(), out id) ? id : null;
        }

        /// <summary>
        /// Gets the name for an option ID. Returns null if not found.
        /// </summary>
        public static string GetNameFromId(string id)
        {
            // Same guard as GetIdFromName: null or empty IDs return null before ToUpperInvariant
            // can be called on null.
            if (string.IsNullOrEmpty(id))
                return null;

            string name;
            // "id148" is upper-cased to "ID148" and returns "LBA_SELECT". "ID095" returns null
            // because the table has no such entry, and an option name passed here also returns
            // null, since only IDs are keys of IdToName.
            return IdToName.TryGetValue(id.ToUpperInvariant(), out name) ? name : null;
        }
        /// <summary>
        /// Converts a JSON object with option names to use IDs.
        /// </summary>
        public static string ConvertNamesToIds(string jsonWithNames)
        {
            // The whole conversion sits inside one try, so any failure, not only a parse error,
            // discards the partly built result and returns the input string unchanged.
            try
            {
                // JObject.Parse accepts only a JSON object at the top level; malformed text, an
                // array or a bare value throws and ends in the catch below.
                var obj = JObject.Parse(jsonWithNames);
                // A fresh object is built instead of renaming keys in place, so output keys come
                // out in input order, each under its new or its original name.
                var result = new JObject();

                // Only top-level keys are visited; nested objects or arrays under a key are
                // carried over whole, with their inner keys untouched.
                foreach (var prop in obj.Properties())
                {
                    // The upper-cased copy is used only for matching and for the two special keys.
                    // Unknown keys are written back with prop.Name, so their original casing
                    // survives.
                    var name = prop.Name.ToUpperInvariant();

                    // Handle startList and endList specially
                    if (name == "STARTLIST" || name == "ENDLIST")
                    {
                        // These two keys are written fully lower-case whatever their input casing,
                        // so "startList" becomes "startlist" and "ENDLIST" becomes "endlist". They
                        // skip the table lookup entirely, and ConvertIdsToNames treats them the
                        // same way.
                        result[name.ToLowerInvariant()] = prop.Value;
                        continue;
                    }

                    // GetIdFromName upper-cases again, which changes nothing here. A key that is
                    // already an ID, such as "ID148", is not a name, so null comes back and the
                    // key falls to the else branch unchanged.
                    var id = GetIdFromName(name);
                    if (id != null)
                    {
                        // The JObject indexer replaces an existing key, so when two input keys
                        // produce the same output key, the later value wins. For example,
                        // "LBA_SELECT" followed by "ID148", or "lba_select" followed by
                        // "LBA_SELECT", leave a single ID148.
                        result[id] = prop.Value;
                    }
                    else
                    {
                        // Keep unknown properties as-is
                        result[prop.Name] = prop.Value;
                    }
                }

                // Output is always re-serialised with indentation, so even an input that needed no
                // renaming comes back with different whitespace from what went in.
                return result.ToString(Newtonsoft.Json.Formatting.Indented);
            }
            catch (Exception)
            {
                // If parsing fails, return original
                return jsonWithNames;
            }
        }

        /// <summary>
        /// Converts a JSON object with option IDs to use names.
        /// </summary>
        public static string ConvertIdsToNames(string jsonWithIds)
        {
            try
            {
                // Same top-level-object rule as in ConvertNamesToIds; any failure returns
                // jsonWithIds unchanged through the catch.
                var obj = JObject.Parse(jsonWithIds);
                var result = new JObject();

                foreach (var prop in obj.Properties())
                {
                    // Upper-casing lets "id148" match the table, while unknown keys are still
                    // written with prop.Name and the two list keys in lower case.
                    var id = prop.Name.ToUpperInvariant();

                    // Handle startList and endList specially
                    if (id == "STARTLIST" || id == "ENDLIST")
                    {
                        // Same lower-casing as in the other direction, so a round trip through
                        // either method turns "startList" into "startlist".
                        result[id.ToLowerInvariant()] = prop.Value;
                        continue;
                    }

                    // A key already in name form is not an ID, so null comes back and it stays as
                    // written. An ID-shaped key with no table entry, such as "ID095", also stays.
                    var name = GetNameFromId(id);
                    if (name != null)
                    {
                        // The output name always takes the table's upper-case spelling, for
                        // example "id148" becomes "LBA_SELECT". A later key mapping to the same
                        // name replaces the earlier value.
                        result[name] = prop.Value;
                    }
                    else
                    {
                        // Keep unknown properties as-is
                        result[prop.Name] = prop.Value;
                    }
                }

                // Indented re-serialisation as in ConvertNamesToIds, so whitespace differs from
                // the input even when nothing was renamed.
                return result.ToString(Newtonsoft.Json.Formatting.Indented);
            }
            catch (Exception)
            {
                // If parsing fails, return original
                return jsonWithIds;
            }
        }

        /// <summary>
        /// Checks if a JSON object uses ID-based keys.
        /// </summary>
        public static bool UsesIds(string json)
        {
            // Any exception, including a parse failure, is swallowed and the method answers false,
            // so unparseable input counts as name-based.
            try
            {
                var obj = JObject.Parse(json);
                // The first decisive property in document order settles the answer and later keys
                // are never examined, so a mixed object is classified by whichever scheme appears
                // first.
                foreach (var prop in obj.Properties())
                {
                    var name = prop.Name.ToUpperInvariant();
                    // The ID-shape test checks only the "ID" prefix, a length of five and a digit
                    // as the third character. "ID148" and "id148" qualify, and so does "ID9XY"
                    // although no such ID exists, while "IDX12" and "ID1480" do not.
                    if (name.StartsWith("ID") && name.Length == 5 && char.IsDigit(name[2]))
                        return true;
                    // A known name ends the scan with false. Keys that are neither ID-shaped nor
                    // known names, such as "startList" or a custom key, are skipped. So
                    // {"startList":1,"ID148":2} gives true and {"LBA_FROM":1,"ID148":2} gives
                    // false.
                    if (NameToId.ContainsKey(name))
                        return false;
                }
            }
            catch { }
            // Reached for an empty object, for an object holding only unrecognised keys, and after
            // a swallowed exception; all of these are reported as not ID-based.
            return false;
        }

        /// <summary>
        /// Normalizes JSON to use IDs consistently.
        /// </summary>
        public static string NormalizeToIds(string json)
        {
            // When the first decisive key is an ID, the same string is returned without reparsing
            // or reformatting. A mixed object such as {"ID148":1,"LBA_FROM":2} therefore keeps its
            // name key.
            if (UsesIds(json))
                return json;
            // For unparseable input UsesIds answers false, and ConvertNamesToIds then fails to
            // parse and hands the input back, so invalid JSON passes through unchanged.
            return ConvertNamesToIds(json);
        }

        /// <summary>
        /// Normalizes JSON to use names consistently.
        /// </summary>
        public static string NormalizeToNames(string json)
        {
            // When UsesIds is false the input is returned untouched. That covers name-based
            // objects, mixed ones whose first decisive key is a name (later ID keys survive),
            // objects with only unrecognised keys, and unparseable text.
            if (!UsesIds(json))
                return json;
            // Reached only when an ID-shaped key came first; every ID key in the object is then
            // converted, not just that first one, and unknown ID-shaped keys stay as written.
            return ConvertIdsToNames(json);
        }
    }
}
