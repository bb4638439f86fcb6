using com.velvotec.api.enums;
using com.velvotec.api.logging;
using com.velvotec.api.parser.regex;
using com.velvotec.api.tokens.token;
using System.Collections.Generic;

namespace com.velvotec.api.parser.keyword
{
	public class SPSFlowControl
	{
		/// <summary>
		/// Every rule this class adds or checks belongs to this keyword group; the dialect classes
		/// pass KG.SP_STMT_STARTER directly.
		/// </summary>
		protected internal const KG KWG = KG.SP_STMT_STARTER;
		/// <summary>
		/// This is shared static state. The rule list, the active dialect parser and the per-token
		/// fields are the same for all callers, so only one procedure can be parsed at a time.
		/// </summary>
		protected internal static MatchRulesRegex tempRexList;
		protected internal static TokenList tokenlist;
		protected internal static SPSFlowControl parser;
		protected internal static IList<Token> structStack;
		protected internal static Token currentBlock;
		protected internal static Token token;
		protected internal static DB saveCurrentDB;

		/// <summary>
		/// Call this before parse or the second pass. Both read tempRexList, tokenlist and parser,
		/// which are only assigned here.
		/// </summary>
		public static void initParser(TokenList tl)
		{
			// The token list is replaced on every call, even when the rule set below is kept. Only
			// the dialect-dependent rules are cached.
			tokenlist = tl;
			OptionsApi gui = tokenlist.getGui();

			// does not initialize at every call to parse a new store procedure , but execute an initializing if the parser possibilities has changed
			if (gui.ist(saveCurrentDB))
			{
				return;
			}
			// The database is remembered only after the cache check fails. The rules are rebuilt
			// only when the selected database differs from the last one.
			saveCurrentDB = gui.getDb();

			// This must run before a dialect is constructed. It creates a new list, and each
			// dialect constructor appends its own rules to that list. Calling it afterwards would
			// drop the dialect rules.
			setGeneralMatchRules();

			// Several databases share one dialect parser because their block keywords match. For
			// example, MariaDB, Aurora and BigQuery all use the MySQL rules, and Snowflake and
			// Azure use the SQL Server rules.
			switch (saveCurrentDB.innerEnumValue)
			{

				case DB.InnerEnum.DB2:
					parser = new DB2();
					break;

				case DB.InnerEnum.HSQLDB:
					parser = new HyperSQL();
					break;

				case DB.InnerEnum.INFORMIX:
					parser = new Informix();
					break;

				case DB.InnerEnum.MYSQL:
				case DB.InnerEnum.MARIADB:
				case DB.InnerEnum.AURORA:
				case DB.InnerEnum.BIGQUERY:
					parser = new MySQL();
					break;

				case DB.InnerEnum.POSTGRESQL:
					parser = new PostgreSQL();
					break;

				case DB.InnerEnum.ORACLE:
				case DB.InnerEnum.SAPHANA:
					parser = new Oracle();
					break;

				case DB.InnerEnum.SNOWFLAKE:
				case DB.InnerEnum.SQLSERVER:
				case DB.InnerEnum.AZURE:
					parser = new SQLServer();
					break;

				case DB.InnerEnum.TERADATA:
				case DB.InnerEnum.DUCKDB:
					parser = new Teradata();
					break;

				default:
					parser = new AnySQL();
					break;

			} // switch end

			// Sorting happens once, after the general rules and the dialect rules are all in the
			// list, so the matching order covers both sets.
			tempRexList.getRegexList().Sort();
		}


		/// <summary>
		/// These rules are shared by every dialect. The patterns are anchored with "$", so a
		/// multi-word pattern such as "end +case$" matches only at the end of the text being
		/// matched.
		/// </summary>
		protected internal static void setGeneralMatchRules()
		{
			tempRexList = new MatchRulesRegex(KG.SP_STMT_STARTER);

			tempRexList.addStructTemporaryRegex("and$", KN.AND_OR);

			tempRexList.addStructTemporaryRegex("or$", KN.AND_OR);
			tempRexList.addStructTemporaryRegex("begin$", KN.BEGIN);
			tempRexList.addStructTemporaryRegex("end$", KN.END);

			tempRexList.addStructTemporaryRegex("case$", KN.CASE);
			tempRexList.addStructTemporaryRegex("when$", KN.WHEN);
			tempRexList.addStructTemporaryRegex("end +case$", KN.END_CASE);
			tempRexList.addStructTemporaryRegex("then$", KN.THEN);
			// A plain ELSE is tagged as ELSE_IF here. Inside a CASE block it is turned into
			// ELSE_CASE by checkCASE.
			tempRexList.addStructTemporaryRegex("else$", KN.ELSE_IF);
			tempRexList.addStructTemporaryRegex(";$", KN.SEMICOLON);
		}



		/// <summary>
		/// This runs once per token, and ss must not be empty: its last element is taken as the
		/// innermost open block.
		/// </summary>
		public virtual void parse(IList<Token> ss, Token t)
		{
			structStack = ss;
			currentBlock = structStack[structStack.Count - 1];
			token = t;

			// parseIf runs only when no temporary rule matched. IF is in none of the rule lists,
			// so it gets this separate check on the preceding token.
			if (!tempRexList.match(token))
			{ // to strict IF check for LOOP or other Logics
				parseIf(token); // if not temporary moc to if, we want to have more logic kw over structures
			}

			// CASE is checked before IF, BEGIN and loops. While a CASE is open, WHEN, THEN, ELSE
			// and END get their CASE meanings before a dialect's IF or BEGIN rules can claim them.
			checkCASE();
			checkIf();
			checkBegin();
			checkLoop();
		}


		/// <summary>
		/// IF starts a block only when the token before it (ignoring comments) is not SELECT, WHEN,
		/// AND, OR, NOT, an opening parenthesis, a comma or an operator. After those tokens it is
		/// read as a function call in an expression. Returns true only when it is marked as a
		/// temporary structure keyword.
		/// </summary>
		public static bool parseIf(Token token)
		{
			//        if begin 'then' or default , if end 'else' or default then  SQL  - expression 
			//			    'if' procedure_statement // else sql
			//				'if' <boolean_value_expression> 'then'

			//        p1
			//				'if' is statement start
			//				 if has solved between 1st and 2nd in P2 , eg. statement as select etc. block is given to P2 too, so we do not check the other statement starters in P2


			if (token.notEqIgnoreCase("if"))
			{
				return false;
			}

			// The reserved-word mark is set before the context check. An IF that is rejected as a
			// structure is still classified, not left unknown.
			token.key.addMatchedKeyword(KG.RESERVED_WORD, KN.IF); // if not detect as temporary if we set this be default as RW .... to find other sql

			if (token.getLastNoComment().eqIgnoreCase("select", "when", "and", "or", "not" // others should be in sql as a expression ... select is a reserver and not be used as name, but if is possible
				, ",", "(", "=", ",", "<>", "<", ">", "<=", ">=", "+", "-", "*", "/", "||", "%"))
			{
				return false; // may be using if as key from pgm is ambiguous - lets move on and detect this in P2 if coding or a structure or not resolvable, than we accept this as SQL
			}

			// P1 search pattern " xx if then " 
			token.key.addMatchedKeyword(KG.STRUCTURE_TEMP, KN.IF);
			return true;
		}


		/// <summary>
		/// The second pass goes back over the whole token list. It demotes structure keywords that
		/// turned out to sit inside a plain SQL statement.
		/// </summary>
		public static void parse2ndPass_CASE_IF_BEGIN_END_isSQL(params Skip[] values)
		{
			parse2ndPassTokenisSQL(values);
		}


		//	is_SQL     && 'WHEN' , !"END" , !"ELSE" 
		//	CASE A WHEN B then C 								;
		//	CASE A WHEN B then C ELSE D                		;	
		//	CASE A WHEN B then C ELSE D END;					
		//
		// // CASE
		// 'WHEN' 'ELSE' 'END' 'CASE' in 2nd Pass
		// Statemant 'CASE' -> if is SQL also switch to SQL and do drop the others
		//                     Statements are in STRUCT_STARTER
		// Statement 'END CASE' -> in the Temp Layer to find and switch SQL back to 'END'
		//                         if Statement is removed go further and throw it in the Pass 2 
		//
		//	  END CASE is to be replaced by END and the accompanying CASE to DROP,
		//	  as expression CASE END remain SQL out of kg Structure 
		private static void parse2ndPassTokenisSQL(params Skip[] values)
		{
			// This holds the SQL statement starters seen since the last delimiter. Its first
			// element marks where the current SQL statement begins.
			IList<Token> sqlStack = new List<Token>();

			// The loop index is reset because the token list has already been walked once by the
			// first pass.
			tokenlist.resetLoopIndex();
			while (tokenlist.hasMoreTokens())
			{
				Token t = tokenlist.getNextAfterHasMore(values);
				if (t.roleStmt.isStartSQL())
				{ // de facto all kw ot type RW - so not be sure if is SQL oder not , so we will track in 2nd Pass if not recognized in 1st P
					sqlStack.Add(t);
				}
				else if (sqlStack.Count > 0)
				{

					//	die StmtSeparaton "ist SQL"   ;   ,   ( resets the stack
					if (t.roleToken.isDelimiter())
					{
						sqlStack.Clear();
					}
					else if (t.eq(KG.SP_STMT_STARTER))
					{
						// The checks run in the order CASE, IF, BEGIN/END, and the first that
						// reclassifies the token wins. The IF and BEGIN/END checks only do
						// anything in dialects that override them.
						if (!parser.parse2ndPassCASEisSQL(sqlStack, t))
						{ // after this we have the sql stack, if is sql then the case is sql anyway, sql stack not needed
							if (!parser.parse2ndPassIFisSQL(t))
							{
								if (!parser.parse2ndPassBeginEndisSQL(t))
								{
									// The keyword stays a real structure keyword, so the statement
									// it follows has ended and its SQL context is dropped.
									sqlStack.Clear(); // stack contains SQL for 2nd Pass, not valid - so drop the stack
								}
							}
						}
					}					
				}							
			}
		}



		/// <summary>
		/// This applies to a token aligned to an opening CASE, such as THEN or END. If that CASE
		/// lies after the first SQL starter on the stack, the CASE is part of the SQL expression.
		/// The token is then moved to the reserved-word group and keeps its keyword name.
		/// </summary>
		private bool parse2ndPassCASEisSQL(IList<Token> sqlStack, Token t)
		{
			if (t.key.isAlignedToAToken())
			{ // THEN endTOKEN 
				Token openCase = t.key.getAlignToken();
				// The stack is non-empty whenever this is reached, so sqlStack[0] is always
				// present here.
				if (openCase.isAlso(KN.CASE) && openCase.getIndex() > sqlStack[0].getIndex()) // the CASE will be found withint the SQL Stack if CASE is SQL too
				{
					t.key.replace(KG.SP_STMT_STARTER, t.key.getKN(), KG.RESERVED_WORD, t.key.getKN());
					return true;
				}
			}
			return false;
		}




		/// <summary>
		/// The base implementation reports "not SQL" so that the IF keeps its structure role. Only
		/// MySQL overrides this.
		/// </summary>
		protected internal virtual bool parse2ndPassIFisSQL(Token t)
		{ // thats t parser for MySQL , so false by default
		  // if is a SQL exprsssion we takeback the if statement to LSP_SQL

			return false;
		}


		/// <summary>
		/// The base implementation keeps BEGIN/END as structure. Only Teradata overrides this.
		/// </summary>
		protected internal virtual bool parse2ndPassBeginEndisSQL(Token t)
		{
			return false;
		}








		protected internal virtual void checkIf()
		{
		}


		protected internal virtual void checkLoop()
		{
		}


		/// <summary>
		/// END is tried with the END_CASE mapping before an explicit END CASE, so both closing
		/// forms close the CASE block.
		/// </summary>
		protected internal static void checkCASE()
		{
			StructureHelper.checkStart(KG.SP_STMT_STARTER, KN.CASE);
			if (currentBlock.isAlso(KN.CASE))
			{
				StructureHelper.checkIn(KG.SP_STMT_STARTER, KN.WHEN, KN.WHEN_CASE);
				StructureHelper.checkIn(KG.SP_STMT_STARTER, KN.ELSE_IF, KN.ELSE_CASE);
				StructureHelper.checkIn(KG.SP_STMT_STARTER, KN.THEN, KN.THEN_CASE);
				StructureHelper.checkIn(KG.SP_STMT_STARTER, KN.AND_OR, KN.AND_OR_CASE);
				StructureHelper.checkEnd(KG.SP_STMT_STARTER, KN.END, KN.END_CASE);
				StructureHelper.checkEnd(KG.SP_STMT_STARTER, KN.END_CASE);
			}
		}


		protected internal virtual void checkBegin()
		{
			// The match action allows more than one form on the opening side, so variants such as
			// BEGIN TRY, which map to BEGIN, open the same block.
			StructureHelper.checkStart(KG.SP_STMT_STARTER, KN.BEGIN, MatchAction.ma_1_n_n_1);  // the 1_n is a hack for bigquery

			if (currentBlock.isAlso(KN.BEGIN))
			{
				// A plain END is mapped to END_BEGIN here. An explicit END_BEGIN match closes the
				// block as well.
				StructureHelper.checkEnd(KG.SP_STMT_STARTER, KN.END, KN.END_BEGIN);
				StructureHelper.checkEnd(KG.SP_STMT_STARTER, KN.END_BEGIN);
			}
		}



		/// <summary>
		/// This is the fallback for databases without their own rules. It accepts END as the closer
		/// for IF and LOOP, so the generic rules work with the most dialects.
		/// </summary>
		protected internal sealed class AnySQL : SPSFlowControl
		{

			protected internal override void checkLoop()
			{
				StructureHelper.checkStart(KG.SP_STMT_STARTER, KN.LOOP, MatchAction.ma_1_n_n_1);
				if (currentBlock.isAlso(KN.LOOP))
				{
					StructureHelper.checkEnd(KG.SP_STMT_STARTER, KN.END, KN.END_LOOP);
					StructureHelper.checkEnd(KG.SP_STMT_STARTER, KN.END_LOOP);
				}
				StructureHelper.checkStart(KG.SP_STMT_STARTER, KN.WHILE, MatchAction.ma_1_n_n_1);
				if (currentBlock.isAlso(KN.WHILE))
				{
					StructureHelper.checkEnd(KG.SP_STMT_STARTER, KN.END_WHILE);
				}

			}

			protected internal override void checkIf()
			{


				StructureHelper.checkStart(KG.SP_STMT_STARTER, KN.IF, null);
				if (currentBlock.isAlso(KN.IF))
				{

					StructureHelper.checkIn(KG.SP_STMT_STARTER, KN.THEN, KN.THEN_IF);  // SQLServer if then else 
					StructureHelper.checkIn(KG.SP_STMT_STARTER, KN.ELSE_IF);
					// A plain END also closes an IF. This keeps the block from growing past its
					// end when the dialect has no END IF.
					StructureHelper.checkEnd(KG.SP_STMT_STARTER, KN.END, KN.END_IF); // damit block nicht zu gross wird immer patt if <> end - wird in analyse verfeinert 
					StructureHelper.checkEnd(KG.SP_STMT_STARTER, KN.END_IF);  // damit block nicht zu gross wird
				}
			}

		}







		protected internal sealed class HyperSQL : SPSFlowControl
		{
			protected internal override void checkLoop()
			{
				StructureHelper.checkStart(KG.SP_STMT_STARTER, KN.LOOP, MatchAction.ma_1_n_n_1);
				if (currentBlock.isAlso(KN.LOOP))
				{
					StructureHelper.checkEnd(KG.SP_STMT_STARTER, KN.END, KN.END_LOOP);
					StructureHelper.checkEnd(KG.SP_STMT_STARTER, KN.END_LOOP);
				}
				StructureHelper.checkStart(KG.SP_STMT_STARTER, KN.FOR_LOOP, MatchAction.ma_1_n_n_1);
				if (currentBlock.isAlso(KN.FOR_LOOP))
				{
					StructureHelper.checkEnd(KG.SP_STMT_STARTER, KN.END_FOR_LOOP);
				}
				StructureHelper.checkStart(KG.SP_STMT_STARTER, KN.WHILE, MatchAction.ma_1_n_n_1);
				if (currentBlock.isAlso(KN.WHILE))
				{
					StructureHelper.checkEnd(KG.SP_STMT_STARTER, KN.END_WHILE);
				}
			}

			protected internal override void checkIf()
			{
				StructureHelper.checkStart(KG.SP_STMT_STARTER, KN.IF, null);
				if (currentBlock.isAlso(KN.IF))
				{
					StructureHelper.checkIn(KG.SP_STMT_STARTER, KN.THEN, KN.THEN_IF);
					StructureHelper.checkIn(KG.SP_STMT_STARTER, KN.ELSE_IF);
					StructureHelper.checkEnd(KG.SP_STMT_STARTER, KN.END_IF);
				}
			}

		}


		/// <summary>
		/// DB2 only accepts explicit END IF, END LOOP and END WHILE, so a bare END always closes a
		/// BEGIN block.
		/// </summary>
		protected internal sealed class DB2 : SPSFlowControl
		{

			public DB2()
			{
				tempRexList.addStructTemporaryRegex("loop$", KN.LOOP);
				tempRexList.addStructTemporaryRegex("end +loop$", KN.END_LOOP);
				tempRexList.addStructTemporaryRegex("while$", KN.WHILE);
				tempRexList.addStructTemporaryRegex("do$", KN.DO);
				tempRexList.addStructTemporaryRegex("end +while$", KN.END_WHILE);
				tempRexList.addStructTemporaryRegex("elseif$", KN.ELSE_IF);
				tempRexList.addStructTemporaryRegex("end if$", KN.END_IF);
			}

			protected internal override void checkIf()
			{
				StructureHelper.checkStart(KG.SP_STMT_STARTER, KN.IF, null);
				if (currentBlock.isAlso(KN.IF))
				{
					StructureHelper.checkIn(KG.SP_STMT_STARTER, KN.THEN, KN.THEN_IF);
					StructureHelper.checkIn(KG.SP_STMT_STARTER, KN.ELSE_IF);
					StructureHelper.checkEnd(KG.SP_STMT_STARTER, KN.END_IF);
				}
			}

			protected internal override void checkLoop()
			{
				StructureHelper.checkStart(KG.SP_STMT_STARTER, KN.LOOP, MatchAction.ma_1_n_n_1);
				// A WHILE is only considered when the innermost block is not a LOOP.
				if (currentBlock.isAlso(KN.LOOP))
				{
					StructureHelper.checkEnd(KG.SP_STMT_STARTER, KN.END_LOOP);
				}
				else
				{
					StructureHelper.checkStart(KG.SP_STMT_STARTER, KN.WHILE, MatchAction.ma_1_n_n_1);
					if (currentBlock.isAlso(KN.WHILE))
					{
						// DO is optional after WHILE and appears at most once.
						StructureHelper.checkIn(KG.SP_STMT_STARTER, KN.DO, MatchAction.ma_0_1_n_n, 1);
						StructureHelper.checkEnd(KG.SP_STMT_STARTER, KN.END_WHILE);
					}
				}
			}

		}


		/// <summary>
		/// MySQL family. Labeled and unlabeled LOOP, WHILE and REPEAT are accepted, and the END
		/// forms may carry a trailing word.
		/// </summary>
		protected internal sealed class MySQL : SPSFlowControl
		{

			public MySQL()
			{
				tempRexList.addStructTemporaryRegex("loop$", KN.LOOP);
				tempRexList.addStructTemporaryRegex("xxx \\w+ *: *loop", KN.LOOP);
				tempRexList.addStructTemporaryRegex("end +loop$", KN.END_LOOP);
				tempRexList.addStructTemporaryRegex("end +loop +\\w+$", KN.END_LOOP);
				tempRexList.addStructTemporaryRegex("while$", KN.WHILE);
				tempRexList.addStructTemporaryRegex("xxx \\w+ *: *while", KN.WHILE);
				tempRexList.addStructTemporaryRegex("end +while$", KN.END_WHILE);
				tempRexList.addStructTemporaryRegex("end +while +\\w+$", KN.END_WHILE);
				tempRexList.addStructTemporaryRegex("repeat$", KN.REPEAT);
				tempRexList.addStructTemporaryRegex("xxx \\w+ *: *repeat", KN.REPEAT);
				tempRexList.addStructTemporaryRegex("until$", KN.UNTIL);
				tempRexList.addStructTemporaryRegex("end +repeat$", KN.END_REPEAT);
				tempRexList.addStructTemporaryRegex("end +repeat +\\w+$", KN.END_REPEAT);
				tempRexList.addStructTemporaryRegex("elseif$", KN.ELSE_IF);
				tempRexList.addStructTemporaryRegex("elsif$", KN.ELSE_IF);  // MariaDB proprietary
				tempRexList.addStructTemporaryRegex("end if$", KN.END_IF);
				tempRexList.addStructTemporaryRegex("do$", KN.DO);
			}

			/// <summary>
			/// In this dialect, any IF found after a SQL starter inside the same statement is taken
			/// as the IF() function. It becomes a reserved word and keeps its keyword name.
			/// </summary>
			protected internal override bool parse2ndPassIFisSQL(Token t)
			{
				if (t.isAlso(KN.IF))
				{
					t.key.replace(KG.SP_STMT_STARTER, t.key.getKN(), KG.RESERVED_WORD, t.key.getKN());
					return true;
				}
				return false;
			}
		
			protected internal override void checkBegin()
			{
				// BEGIN here uses a stricter match action than the base class, and only a plain
				// END closes it.
				StructureHelper.checkStart(KG.SP_STMT_STARTER, KN.BEGIN, MatchAction.ma_1_1_n_1);
				if (currentBlock.isAlso(KN.BEGIN))
				{
					StructureHelper.checkEnd(KG.SP_STMT_STARTER, KN.END, KN.END_BEGIN);
				}
			}
			protected internal override void checkIf()
			{
				StructureHelper.checkStart(KG.SP_STMT_STARTER, KN.IF, null);
				if (currentBlock.isAlso(KN.IF))
				{
					StructureHelper.checkIn(KG.SP_STMT_STARTER, KN.THEN, KN.THEN_IF);
					StructureHelper.checkIn(KG.SP_STMT_STARTER, KN.ELSE_IF);
					StructureHelper.checkEnd(KG.SP_STMT_STARTER, KN.END_IF);
				}
			}

			protected internal override void checkLoop()
			{
				StructureHelper.checkStart(KG.SP_STMT_STARTER, KN.LOOP, MatchAction.ma_1_n_n_1);
				if (currentBlock.isAlso(KN.LOOP))
				{
					StructureHelper.checkEnd(KG.SP_STMT_STARTER, KN.END_LOOP);
				}
				StructureHelper.checkStart(KG.SP_STMT_STARTER, KN.WHILE, MatchAction.ma_1_n_n_1);
				if (currentBlock.isAlso(KN.WHILE))
				{
					StructureHelper.checkEnd(KG.SP_STMT_STARTER, KN.END_WHILE);
				}
				StructureHelper.checkStart(KG.SP_STMT_STARTER, KN.REPEAT, MatchAction.ma_1_n_n_1);
				if (currentBlock.isAlso(KN.REPEAT))
				{
					// UNTIL sits inside REPEAT before END REPEAT. Its match action differs from
					// that of the block starters.
					StructureHelper.checkIn(KG.SP_STMT_STARTER, KN.UNTIL, MatchAction.ma_1_n_n_n);
					StructureHelper.checkEnd(KG.SP_STMT_STARTER, KN.END_REPEAT);
				}
			}

		}


		/// <summary>
		/// In SQL Server, TRY and CATCH blocks are mapped onto BEGIN/END_BEGIN. A transaction
		/// opened with BEGIN TRAN closes at COMMIT or ROLLBACK.
		/// </summary>
		protected internal sealed class SQLServer : SPSFlowControl
		{

			public SQLServer()
			{
				tempRexList.addStructTemporaryRegex("begin +try$", KN.BEGIN);
				tempRexList.addStructTemporaryRegex("begin +catch$", KN.BEGIN);
				tempRexList.addStructTemporaryRegex("end +try$", KN.END_BEGIN);
				tempRexList.addStructTemporaryRegex("end +catch$", KN.END_BEGIN);
				tempRexList.addStructTemporaryRegex("while$", KN.WHILE);
				tempRexList.addStructTemporaryRegex("else +if$", KN.ELSE_IF);
				tempRexList.addStructTemporaryRegex("begin +tran$", KN.BEGIN_TRANS);
				tempRexList.addStructTemporaryRegex("begin +transaction$", KN.BEGIN_TRANS);
				tempRexList.addStructTemporaryRegex("commit$", KN.COMMIT);
				tempRexList.addStructTemporaryRegex("commit +tran$", KN.COMMIT);
				tempRexList.addStructTemporaryRegex("commit +transaction$", KN.COMMIT);
				tempRexList.addStructTemporaryRegex("rollback +tran$", KN.ROLLBACK);
				tempRexList.addStructTemporaryRegex("rollback +transaction$", KN.ROLLBACK);
				tempRexList.addStructTemporaryRegex("rollback$", KN.ROLLBACK);
			}

			protected internal override void checkBegin()
			{
				// The transaction start is checked before BEGIN, so BEGIN TRAN is not opened as a
				// plain BEGIN block.
				StructureHelper.checkStart(KG.SP_STMT_STARTER, KN.BEGIN_TRANS, MatchAction.ma_1_n_n_1);
				if (currentBlock.isAlso(KN.BEGIN_TRANS))
				{
					StructureHelper.checkEnd(KG.SP_STMT_STARTER, KN.COMMIT);
					StructureHelper.checkEnd(KG.SP_STMT_STARTER, KN.ROLLBACK);
				}
				StructureHelper.checkStart(KG.SP_STMT_STARTER, KN.BEGIN, MatchAction.ma_1_n_n_1);
				if (currentBlock.isAlso(KN.BEGIN))
				{
					StructureHelper.checkEnd(KG.SP_STMT_STARTER, KN.END, KN.END_BEGIN);
					StructureHelper.checkEnd(KG.SP_STMT_STARTER, KN.END_BEGIN);
				}
			}

			/// <summary>
			/// WHILE and IF open no tracked block here, because there is no END WHILE or END IF. A
			/// temporary match is only made permanent, so the keyword is kept without changing the
			/// block stack.
			/// </summary>
			protected internal override void checkLoop()
			{
				if (token.key.getTempMatchedKeyword().eq(KN.WHILE))
				{
					token.key.addMatchedKeyword(KG.SP_STMT_STARTER, KN.WHILE); // kill temporary
				}
			}

			protected internal override void checkIf()
			{
				if (token.key.getTempMatchedKeyword().eq(KN.IF))
				{
					token.key.addMatchedKeyword(KG.SP_STMT_STARTER, KN.IF); // kill the temp status
				}
				else if (token.key.getTempMatchedKeyword().eq(KN.ELSE_IF) && !currentBlock.isAlso(KN.CASE))
				{
					token.key.addMatchedKeyword(KG.SP_STMT_STARTER, KN.ELSE_IF);
					// do not change the ELSE_IF when it was found in the CASE above
				}
			}

		}


		protected internal class Oracle : SPSFlowControl
		{

			protected internal Oracle()
			{
				tempRexList.addStructTemporaryRegex("elsif$", KN.ELSE_IF);
				tempRexList.addStructTemporaryRegex("end if$", KN.END_IF);
				tempRexList.addStructTemporaryRegex("exception$", KN.EXCEPTION);
				tempRexList.addStructTemporaryRegex("while$", KN.WHILE);
				tempRexList.addStructTemporaryRegex("loop$", KN.LOOP);
				tempRexList.addStructTemporaryRegex("end +loop$", KN.END_LOOP);

				tempRexList.addStructTemporaryRegex("declare$", KN.DECLARE);
			}

			protected internal override void checkIf()
			{
				StructureHelper.checkStart(KG.SP_STMT_STARTER, KN.IF, null);
				if (currentBlock.isAlso(KN.IF))
				{
					StructureHelper.checkIn(KG.SP_STMT_STARTER, KN.THEN, KN.THEN_IF);
					StructureHelper.checkIn(KG.SP_STMT_STARTER, KN.ELSE_IF);
					StructureHelper.checkEnd(KG.SP_STMT_STARTER, KN.END_IF);
				}
			}

			protected internal override void checkBegin()
			{
				// A BEGIN that follows DECLARE is tied to that DECLARE token, so DECLARE ... BEGIN
				// ... END forms one block.
				Token lastToken = StructureHelper.getLastStructKeyword();
				if (lastToken.eq(KN.DECLARE))
				{
					StructureHelper.checkStart(KG.SP_STMT_STARTER, KN.BEGIN, MatchAction.ma_1_1_n_1, lastToken);
				}
				else
				{
					StructureHelper.checkStart(KG.SP_STMT_STARTER, KN.BEGIN, MatchAction.ma_1_1_n_1); // a begin must follow , so the statement will not be mixed, so min max is v etter than 0-n
				}
				if (currentBlock.isAlso(KN.BEGIN))
				{
					// EXCEPTION, WHEN and THEN inside BEGIN form the exception-handler section.
					// The WHEN and THEN forms are separate from the CASE forms that checkCASE
					// produced earlier.
					StructureHelper.checkIn(KG.SP_STMT_STARTER, KN.EXCEPTION, MatchAction.ma_1_1_n_1);
					StructureHelper.checkIn(KG.SP_STMT_STARTER, KN.DECLARE, MatchAction.ma_1_1_n_1); // not allowed in declare class but we have no customizer at moment 
					StructureHelper.checkIn(KG.SP_STMT_STARTER, KN.WHEN, KN.WHEN_EXCEPTION, MatchAction.ma_1_n_n_1, 1);
					StructureHelper.checkIn(KG.SP_STMT_STARTER, KN.THEN, KN.THEN_EXCEPTION, MatchAction.ma_n_1_n_1, 1);
					StructureHelper.checkEnd(KG.SP_STMT_STARTER, KN.END, KN.END_BEGIN);
				}
			}

			protected internal override void checkLoop()
			{
				StructureHelper.checkStart(KG.SP_STMT_STARTER, KN.LOOP, MatchAction.ma_1_1_n_1);
				if (currentBlock.isAlso(KN.LOOP))
				{
					StructureHelper.checkEnd(KG.SP_STMT_STARTER, KN.END_LOOP);
				}
				else
				{
					// Outside a LOOP, a WHILE is only made permanent. It does not open a block,
					// because WHILE ... LOOP is closed by END LOOP.
					if (token.isAlso(KN.WHILE))
					{
						token.key.addMatchedKeyword(KG.SP_STMT_STARTER, KN.WHILE);
					}
				}
			}

		}



		protected internal class PostgreSQL : SPSFlowControl
		{

			protected internal PostgreSQL()
			{
				// Dollar-quoted bodies after AS or DO open an anonymous block. The matching dollar
				// quote at the end of the body closes it.
				tempRexList.addStructTemporaryRegex("as +\\$\\$$", KN.DO_ANONYM_BLOCK);
				tempRexList.addStructTemporaryRegex("as +\\$\\w+\\$$", KN.DO_ANONYM_BLOCK);
				tempRexList.addStructTemporaryRegex("do +\\$\\$$", KN.DO_ANONYM_BLOCK);
				tempRexList.addStructTemporaryRegex("do +\\$\\w+\\$$", KN.DO_ANONYM_BLOCK);
				tempRexList.addStructTemporaryRegex("xxx \\$\\$$", KN.END_ANONYM_BLOCK);
				tempRexList.addStructTemporaryRegex("xxx \\$\\w+\\$$", KN.END_ANONYM_BLOCK);
				tempRexList.addStructTemporaryRegex("do$", KN.DO);
				tempRexList.addStructTemporaryRegex("commit$", KN.COMMIT);
				tempRexList.addStructTemporaryRegex("rollback$", KN.ROLLBACK);

				tempRexList.addStructTemporaryRegex("elsif$", KN.ELSE_IF);
				tempRexList.addStructTemporaryRegex("end if$", KN.END_IF);
				tempRexList.addStructTemporaryRegex("exception$", KN.EXCEPTION);
				tempRexList.addStructTemporaryRegex("while$", KN.WHILE);
				tempRexList.addStructTemporaryRegex("loop$", KN.LOOP);
				tempRexList.addStructTemporaryRegex("end +loop$", KN.END_LOOP);

				tempRexList.addStructTemporaryRegex("begin +transaction", KN.BEGIN);
				tempRexList.addStructTemporaryRegex("begin +work", KN.BEGIN);
			}


			protected internal override void checkIf()
			{
				StructureHelper.checkStart(KG.SP_STMT_STARTER, KN.IF, null);
				if (currentBlock.isAlso(KN.IF))
				{
					StructureHelper.checkIn(KG.SP_STMT_STARTER, KN.THEN, KN.THEN_IF);
					StructureHelper.checkIn(KG.SP_STMT_STARTER, KN.ELSE_IF);
					StructureHelper.checkEnd(KG.SP_STMT_STARTER, KN.END_IF);
				}
			}

			protected internal override void checkBegin()
			{
				Token lastToken = StructureHelper.getLastStructKeyword();
				if (lastToken.eq(KN.DECLARE))
				{
					// Unlike Oracle, the BEGIN is tied to the token that the DECLARE is itself
					// aligned to, not to the DECLARE token.
					StructureHelper.checkStart(KG.SP_STMT_STARTER, KN.BEGIN, MatchAction.ma_1_1_n_1, lastToken.key.getAlignToken());
				}
				StructureHelper.checkStart(KG.SP_STMT_STARTER, KN.DO_ANONYM_BLOCK, MatchAction.ma_1_1_n_n);
				if (currentBlock.isAlso(KN.DO_ANONYM_BLOCK))
				{
					StructureHelper.checkIn(KG.SP_STMT_STARTER, KN.DECLARE, MatchAction.ma_1_1_n_1);
					StructureHelper.checkEnd(KG.SP_STMT_STARTER, KN.END_ANONYM_BLOCK);
				}
				StructureHelper.checkStart(KG.SP_STMT_STARTER, KN.BEGIN, MatchAction.ma_1_1_n_1); // a begin must follow , so the statement will not be mixed, so min max is v etter than 0-n
				if (currentBlock.isAlso(KN.BEGIN))
				{
					StructureHelper.checkIn(KG.SP_STMT_STARTER, KN.EXCEPTION, MatchAction.ma_1_1_n_1);
					StructureHelper.checkIn(KG.SP_STMT_STARTER, KN.DECLARE, MatchAction.ma_1_1_n_1); // not allowed in declare class but we have no customizer at moment 
					StructureHelper.checkIn(KG.SP_STMT_STARTER, KN.WHEN, KN.WHEN_EXCEPTION, MatchAction.ma_1_n_n_1, 1);
					StructureHelper.checkIn(KG.SP_STMT_STARTER, KN.THEN, KN.THEN_EXCEPTION, MatchAction.ma_n_1_n_1, 1);
					StructureHelper.checkEnd(KG.SP_STMT_STARTER, KN.END, KN.END_BEGIN);
					// COMMIT and ROLLBACK also close a BEGIN here, which covers BEGIN TRANSACTION
					// and BEGIN WORK, both mapped to BEGIN.
					StructureHelper.checkEnd(KG.SP_STMT_STARTER, KN.COMMIT);
					StructureHelper.checkEnd(KG.SP_STMT_STARTER, KN.ROLLBACK);
				}
			}

			protected internal override void checkLoop()
			{
				StructureHelper.checkStart(KG.SP_STMT_STARTER, KN.LOOP, MatchAction.ma_1_1_n_1);
				if (currentBlock.isAlso(KN.LOOP))
				{
					StructureHelper.checkEnd(KG.SP_STMT_STARTER, KN.END_LOOP);
				}
				else
				{
					if (token.isAlso(KN.WHILE))
					{
						token.key.addMatchedKeyword(KG.SP_STMT_STARTER, KN.WHILE);
					}
				}
			}

		}




		protected internal class Informix : SPSFlowControl
		{
			protected internal Informix()
			{
				tempRexList.addStructTemporaryRegex("foreach +\\w+ +for$", KN.FOREACH);

				tempRexList.addStructTemporaryRegex("end +foreach$", KN.END_FOREACH);
				tempRexList.addStructTemporaryRegex("begin +work$", KN.BEGIN_WORK);
				tempRexList.addStructTemporaryRegex("commit +work$", KN.COMMIT_WORK);

				tempRexList.addStructTemporaryRegex("loop$", KN.LOOP);
				tempRexList.addStructTemporaryRegex("end +loop$", KN.END_LOOP);
				tempRexList.addStructTemporaryRegex("while$", KN.WHILE);
				tempRexList.addStructTemporaryRegex("end +while$", KN.END_WHILE);

				tempRexList.addStructTemporaryRegex("elif$", KN.ELSE_IF);
				tempRexList.addStructTemporaryRegex("end if$", KN.END_IF);
			}


			protected internal override void checkIf()
			{
				StructureHelper.checkStart(KG.SP_STMT_STARTER, KN.IF, null);
				if (currentBlock.isAlso(KN.IF))
				{
					StructureHelper.checkIn(KG.SP_STMT_STARTER, KN.THEN, KN.THEN_IF);
					StructureHelper.checkIn(KG.SP_STMT_STARTER, KN.ELSE_IF);
					StructureHelper.checkEnd(KG.SP_STMT_STARTER, KN.END_IF);
				}
			}


			protected internal override void checkLoop()
			{
				// FOREACH, LOOP and WHILE are tried in order. Each one is checked only if the
				// innermost block is not one of the earlier kinds.
				StructureHelper.checkStart(KG.SP_STMT_STARTER, KN.FOREACH, MatchAction.ma_1_n_n_1);
				if (currentBlock.isAlso(KN.FOREACH))
				{
					StructureHelper.checkEnd(KG.SP_STMT_STARTER, KN.END_FOREACH);
				}
				else
				{
					StructureHelper.checkStart(KG.SP_STMT_STARTER, KN.LOOP, MatchAction.ma_1_n_n_1);
					if (currentBlock.isAlso(KN.LOOP))
					{
						StructureHelper.checkEnd(KG.SP_STMT_STARTER, KN.END_LOOP);
					}
					else
					{
						StructureHelper.checkStart(KG.SP_STMT_STARTER, KN.WHILE, MatchAction.ma_1_n_n_1);
						if (currentBlock.isAlso(KN.WHILE))
						{
							StructureHelper.checkEnd(KG.SP_STMT_STARTER, KN.END_WHILE);
						}
					}
				}
			}


			protected internal override void checkBegin()
			{
				// BEGIN WORK is checked first. It closes only at COMMIT WORK, and plain BEGIN is
				// tried only when no BEGIN WORK block is innermost.
				StructureHelper.checkStart(KG.SP_STMT_STARTER, KN.BEGIN_WORK, MatchAction.ma_1_n_n_1);
				if (currentBlock.isAlso(KN.BEGIN_WORK))
				{
					StructureHelper.checkEnd(KG.SP_STMT_STARTER, KN.COMMIT_WORK);
				}
				else
				{
					StructureHelper.checkStart(KG.SP_STMT_STARTER, KN.BEGIN, MatchAction.ma_1_n_n_1);
					if (currentBlock.isAlso(KN.BEGIN))
					{
						StructureHelper.checkEnd(KG.SP_STMT_STARTER, KN.END, KN.END_BEGIN);
					}
				}
			}
		}


		protected internal sealed class Teradata : SPSFlowControl
		{

			public Teradata()
			{
				tempRexList.addStructTemporaryRegex("loop$", KN.LOOP);
				tempRexList.addStructTemporaryRegex("end +loop$", KN.END_LOOP);
				tempRexList.addStructTemporaryRegex("while$", KN.WHILE);
				tempRexList.addStructTemporaryRegex("end +while$", KN.END_WHILE);

				tempRexList.addStructTemporaryRegex("end if$", KN.END_IF);
				tempRexList.addStructTemporaryRegex("endif$", KN.END_IF);
			}


			/// <summary>
			/// BEGIN and END_BEGIN found inside a SQL statement lose their structure role and their
			/// keyword name (UNDEF), so they are treated as plain words.
			/// </summary>
			protected internal override bool parse2ndPassBeginEndisSQL(Token t)
			{
				if (t.eq(KN.BEGIN, KN.END_BEGIN))
				{
					t.key.replace(KG.SP_STMT_STARTER, t.key.getKN(), KG.RESERVED_WORD, KN.UNDEF);
					return true;
				}
				return false;
			}

			protected internal override void checkBegin()
			{
				Token nextToken = token.getNextNonEmpty();
				// When BEGIN or END is followed by an opening parenthesis, it is part of an
				// expression and opens or closes no block.
				if (token.eq(KN.BEGIN, KN.END) && nextToken.eq("("))
				{ // jump over the expr, including QUALIFIER, TRIM, not only Preprocessor end is Follow By Paren
					return;
				}
				StructureHelper.checkStart(KG.SP_STMT_STARTER, KN.BEGIN, MatchAction.ma_1_n_n_1);
				if (currentBlock.isAlso(KN.BEGIN))
				{
					StructureHelper.checkEnd(KG.SP_STMT_STARTER, KN.END, KN.END_BEGIN);
					StructureHelper.checkEnd(KG.SP_STMT_STARTER, KN.END_BEGIN);
				}
			}

			protected internal override void checkLoop()
			{
				StructureHelper.checkStart(KG.SP_STMT_STARTER, KN.LOOP, MatchAction.ma_1_n_n_1);
				if (currentBlock.isAlso(KN.LOOP))
				{
					StructureHelper.checkEnd(KG.SP_STMT_STARTER, KN.END, KN.END_LOOP);
					StructureHelper.checkEnd(KG.SP_STMT_STARTER, KN.END_LOOP);
				}
				StructureHelper.checkStart(KG.SP_STMT_STARTER, KN.WHILE, MatchAction.ma_1_n_n_1);
				if (currentBlock.isAlso(KN.WHILE))
				{
					StructureHelper.checkEnd(KG.SP_STMT_STARTER, KN.END_WHILE);
				}
			}

			protected internal override void checkIf()
			{
				StructureHelper.checkStart(KG.SP_STMT_STARTER, KN.IF, null);
				if (currentBlock.isAlso(KN.IF))
				{
					StructureHelper.checkIn(KG.SP_STMT_STARTER, KN.THEN, KN.THEN_IF);
					StructureHelper.checkIn(KG.SP_STMT_STARTER, KN.ELSE_IF);
					StructureHelper.checkEnd(KG.SP_STMT_STARTER, KN.END, KN.END_IF);
					StructureHelper.checkEnd(KG.SP_STMT_STARTER, KN.END_IF);
				}
			}

		}

	}

}
