/*
 * Tracks how keyword structures nest by walking a token list with a stack of opening tokens.
 * initParser must run first to set the shared static token list. Each parse_ method then builds a
 * new stack, seeds it with the token list's zero token and hands every further token, with the
 * stack, to one or more parsers. Those parsers call checkStart, checkIn and checkEnd, which act on
 * the shared current token: checkStart pushes it, checkIn aligns it to the stack top, and checkEnd
 * aligns it and pops the top. All state is static, so each parse replaces the stack left by the
 * previous one.
 */
using System.Collections.Generic;

using com.velvotec.api.enums;
using com.velvotec.api.tokens.token;
using com.velvotec.api.parser.regex;
using com.velvotec.utilities.java;

namespace com.velvotec.api.parser.keyword
{
    public class Structure
    {
        /// <summary>
        /// Holds the opening tokens, oldest first, so the top is the last element; index 0 is the
        /// seed token.
        /// </summary>
        private static IList<Token> structStack;
        /// <summary>
        /// Holds the token currently being handled; the check methods read it instead of taking it
        /// as a parameter.
        /// </summary>
        private static Token token;
        private static TokenList tokenlist;

        public static void initParser(TokenList tl)
        {
            tokenlist = tl;
        }

        public static void parse_DDL_Structure(params Skip[] skipValues)
        {
            structStack = new List<Token>();
            // The seed keeps the stack non-empty, so reading the last element in checkIn or
            // checkEnd does not throw on the first token.
            getStructStack().Add(tokenlist.getZero().t0);
            // Restarts the walk at the list's start, even if an earlier parse has already moved
            // the index.
            tokenlist.resetLoopIndex();

            while (tokenlist.hasMoreTokens())
            {
                token = tokenlist.getNextAfterHasMore(skipValues);
                DDLStructure.parser.parse(getStructStack(), token);
                
                if (TokenDebug.isDebug())
                {
                    token.dbg.addStack("[StackToken]: " + getStructStackString());
                    // Shows the keyword names of the stack top after the parser has handled this
                    // token.
                    token.dbg.addStack("curr. Stack : " + getStructStack()[getStructStack().Count - 1].key.getAllKNamesInString());
                }
            }
        }

        public static void parse_SPH_SPS_Structure(params Skip[] skipValues)
        {
            structStack = new List<Token>();
            getStructStack().Add(tokenlist.getZero().t0);
            tokenlist.resetLoopIndex();
            while (tokenlist.hasMoreTokens())
            {
                token = tokenlist.getNextAfterHasMore(skipValues);
                SPHeaderStructure.parser.parse(getStructStack(), token);
                // Both parsers see the same token and stack, the header parser first, so any push
                // or pop it makes is visible to the flow-control parser.
                SPSFlowControl.parser.parse(getStructStack(), token);
            }
        }

        public static void parse_CASE_Structure(params Skip[] skipValues)
        {
            structStack = new List<Token>();
            getStructStack().Add(tokenlist.getZero().t0);

            tokenlist.resetLoopIndex();
            while (tokenlist.hasMoreTokens())
            {
                token = tokenlist.getNextAfterHasMore(skipValues);  // set the next token to handle
                SQLFlowControl.parser.parseCase(getStructStack(), token);
            }
        }
        
        protected internal static bool checkStart(KN kn, KG kg, MatchAction ma)
        {
            // A token that already has an align token keeps it, so a later check for another
            // keyword returns false.
            if (token.key.hasAlignToken())
                return false;
            if (token.key.getTempMatchedKeyword().eq(kn))
            {
                token.key.addMatchedKeyword(kg, kn, ma);
                // An opening token aligns to itself and then becomes the new stack top.
                token.key.setAlignToken(token);
                if (token.eq(KN.CASE))
                {
                    token.roleToken.setInCase();
                }
                getStructStack().Add(token);
                return true;
            }
            return false;
        }
        protected internal static bool checkStart(KG kg, KN kn, MatchAction ma)
        {
            return checkStart(kn, kg, ma);
        }

        protected internal static bool checkIn(KN knOld, KG kg, KN knNew, MatchAction ma, int incr)
        {
            if (token.key.hasAlignToken())
                return false;
            Token tStack = getStructStack()[getStructStack().Count - 1];   // get last element in stack
            // Here the top is marked in-case only after the align guard passes; in checkEnd it is
            // marked before that guard.
            if (tStack.eq(KN.CASE))
            {
                token.roleToken.setInCase();
            }
            if (token.key.getTempMatchedKeyword().eq(knOld))
            {
                token.key.addMatchedKeyword(kg, knNew, ma);
                // Aligns to the enclosing opener and stores incr exactly as given.
                token.key.setAlignToken(tStack);
                token.key.setAlignIncrement(incr);
                return true;
            }
            return false;
        }
        protected internal static bool checkIn(KG kg, KN knOld, KN knNew, MatchAction ma, int incr)
        {
            return checkIn(knOld, kg, knNew, ma, incr);
        }
        protected internal static bool checkIn(KG kg, KN knOld, MatchAction ma, int incr)
        {
            return checkIn(knOld, kg, knOld, ma, incr);
        }
        protected internal static bool checkIn(KG kg, KN knOld, int incr)
        {
            return checkIn(knOld, kg, knOld, new MatchAction(Action.NONE), incr);
        }

        protected internal static bool checkEnd(KG kwg, KN knOld)
        {
            return checkEnd(knOld, kwg, knOld);
        }
        protected internal static bool checkEnd(KG kwg, KN knOld, KN knNew)
        {
            return checkEnd(knOld, kwg, knNew);
        }
        protected internal static bool checkEnd(KN knOld, KG kwg, KN knNew)
        {
            Token tStack = getStructStack()[getStructStack().Count - 1];   // get last element in stack
            if (tStack.eq(KN.CASE))
            {
                token.roleToken.setInCase();
            }
            if (token.key.hasAlignToken())
                return false;
            
            if (token.key.getTempMatchedKeyword().eq(knOld))
            {
                
                // End matches record no MatchAction.
                token.key.addMatchedKeyword(kwg, knNew, null);
                token.key.setAlignToken(tStack);
                if (tStack.eq(KN.CASE))
                {
                    // A CASE opener records the token that closes it.
                    tStack.key.setEndToken(token);
                }
                // The seed token is never popped, so a stray end keyword leaves the stack non-empty.
                if (getStructStack().Count > 1)
                    getStructStack().RemoveAt(getStructStack().Count-1);
                
                return true;
            }
            return false;

        }
        
        public static IList<Token> getStructStack()
        {
            return structStack;
        }

        public static string getStructStackString()
        {
            string ret = "";
            foreach (Token t in structStack)
            {
                // Each text is upper-cased and followed by a space, so tokens with text "case" and
                // "when" give "CASE WHEN ", with a trailing space.
                ret += t.getText().ToUpper() + " ";
            }
            return ret;
        }
    }
}
