/*
 * Parses an expression string with the GOLD engine and turns it, bottom-up, into a tree of Token
 * objects that is kept in result for later evaluation. Parse drives the engine loop, and each time
 * a grammar rule is reduced, CreateNewObject replaces the engine's reduction with a token built
 * from children that are already converted. By Accept, the root reduction is itself a Token.
 * OBRETIX() names are checked at parse time through CreateWTToolField, which gives each
 * WTToolField the provider, tool number and three PartData passed to the constructor. Lexical,
 * syntax and engine errors, and bad OBRETIX() names, are thrown as InterpreterException subtypes.
 */
using System;
using System.Globalization;
using System.IO;
using GalviDex.Base;
using GOLD;
using GalviDex.WTCAMInterface.CustomTool;

namespace GalviDex.WTCAMInterface.CustomTool
{
    public class CustomToolInterpreter
    {
        /// <summary>
        /// Holds the root of the last accepted expression; Parse sets it only on Accept, so after a
        /// thrown error it still refers to the previous tree, or is null if nothing was parsed yet.
        /// </summary>
        public ExpressionResult result;
        /// <summary>
        /// The provider passed to the constructor; the fields of this interpreter read through it.
        /// </summary>
        public WTDataProvider wtdp;

        /// <summary>
        /// One engine per interpreter; its tables are loaded once in Setup and reused by each Parse
        /// call, which opens a new input on it.
        /// </summary>
        private Parser parser = new Parser();

        /// <summary>
        /// The member order must follow the production order in the compiled grammar table, because
        /// CreateNewObject casts the engine's table index straight to this enum; inserting or
        /// reordering a member shifts every case.
        /// </summary>
        private enum ProductionIndex
        {
            Expression_At,
            Expression_At_Stringliteral,
            Expression_Stringliteral,
            Expression,
            Addexp_Plus,
            Addexp_Minus,
            Addexp,
            Multexp_Times,
            Multexp_Div,
            Multexp,
            Negateexp_Minus,
            Negateexp,
            Trigon_Sin_Lparen_Rparen,
            Trigon_Cos_Lparen_Rparen,
            Trigon_Tan_Lparen_Rparen,
            Trigon,
            Wt_Wt_Lparen_Wtidentifier_Rparen,
            Wt,
            Iif_Iif_Lparen_Comma_Comma_Rparen,
            Iif,
            Compareexp_Gt,
            Compareexp_Lt,
            Compareexp_Lteq,
            Compareexp_Gteq,
            Compareexp_Eq,
            Compareexp_Exclameq,
            Compareexp_Stringliteral_Eq,
            Compareexp_Stringliteral_Exclameq,
            Compareexp_Stringliteral_Eq_Stringliteral,
            Compareexp_Stringliteral_Exclameq_Stringliteral,
            Compareexp_Isnull_Lparen_Wt_Lparen_Wtidentifier_Rparen_Rparen,
            Compareexp,
            Value_Numberliteral,
            Value_Lparen_Rparen,
        }

        /// <summary>
        /// Follows the symbol order of the same compiled grammar table, so the same ordering rule
        /// applies if the grammar's symbols change.
        /// </summary>
        private enum SymbolIndex
        {
            Eof,
            Error,
            Whitespace,
            Minus,
            Exclameq,
            Lparen,
            Rparen,
            Times,
            Comma,
            Div,
            At,
            Plus,
            Eq,
            Cos,
            Gt,
            Gteq,
            Iif,
            Isnull,
            Lt,
            Lteq,
            Numberliteral,
            Sin,
            Stringliteral,
            Tan,
            Wt,
            Wtidentifier,
            Addexp,
            Compareexp,
            Expression,
            Iif2,
            Multexp,
            Negateexp,
            Trigon,
            Value,
            Wt2
        }

        /// <summary>
        /// Passed unchanged into every WTToolField, so all OBRETIX() lookups in one expression
        /// refer to the same tool and the same three parts.
        /// </summary>
        private int toolNr;
        private PartData partNG;
        private PartData partCut;
        private PartData partHolder;

        public CustomToolInterpreter(WTDataProvider _wtdp, int toolNr, PartData partNG, PartData partCut, PartData partHolder)
        {
            this.toolNr = toolNr;
            this.partNG = partNG;
            this.partCut = partCut;
            this.partHolder = partHolder;

            wtdp = _wtdp;
            // Setup must run before any Parse, since the engine cannot parse without its tables.
            Setup();
        }

        private void Setup()
        {            
            // The compiled grammar is embedded as a resource byte array and read through a memory
            // stream.
            this.parser.LoadTables(new BinaryReader(new MemoryStream(GalviDex.WTCAMInterface.CustomTool.Properties.Resources.Grammar)));
        }

        public bool Parse(string inputString)
        {
            bool ret = false;
            this.parser.Open(new StringReader(inputString));
            // With trimming on, the engine does not report reductions whose right side is a single
            // nonterminal and passes the child up unchanged, so CreateNewObject needs no case for
            // such pass-through rules.
            this.parser.TrimReductions = true;
            bool done = false;
            // Only the Accept branch leaves the loop without throwing, so a normal return is
            // always true.
            while (!done)
            {
                ParseMessage response = this.parser.Parse();

                switch (response)
                {
                    case ParseMessage.LexicalError:
                        // Cannot recognize token
                        done = true;
                        throw new InvalidSyntaxException(String.Format("At value position: {0}\nInvalid: {1}", parser.CurrentToken().Position().Column, parser.CurrentToken().Data));

                    case ParseMessage.SyntaxError:
                        // Expecting a different token
                        done = true;
                        throw new InvalidSyntaxException(String.Format("At value position: {0}\nInvalid: {1}\nExpected is one of the following: {2}",
                            parser.CurrentToken().Position().Column,
                            parser.CurrentToken().Data,
                            parser.ExpectedSymbols().Text()));

                    case ParseMessage.Reduction:
                        // Replacing the reduction with the built object is what lets parent rules
                        // read their children as tokens instead of raw reductions.
                        this.parser.CurrentReduction = CreateNewObject(this.parser.CurrentReduction as Reduction);
                        break;

                    case ParseMessage.Accept:
                        // At Accept the current reduction is the object built for the top rule, so
                        // this cast yields the root of the tree.
                        result = new ExpressionResult((Token)parser.CurrentReduction);

                        done = true;
                        ret = true;
                        break;

                    case ParseMessage.TokenRead:
                        // You don't have to do anything here.
                        break;

                    case ParseMessage.InternalError:
                        // INTERNAL ERROR! Something is horribly wrong.
                        done = true;
                        throw new InterpreterException("Parser engine: " + response.ToString());

                    case ParseMessage.NotLoadedError:
                        // Table Not Loaded
                        done = true;
                        throw new InterpreterException("Parser engine: " + response.ToString());

                    case ParseMessage.GroupError:
                        // Unexpected end of file
                        done = true;
                        throw new InterpreterException("Parser engine: " + response.ToString());
                }
            }

            return ret;
        }

        private object CreateNewObject(Reduction r)
        {
            object ret = null;

            // When a rule is reduced its children are already converted, so r[i].Data is a Token
            // for a nonterminal and the lexeme string for a terminal; a rule with no case here
            // yields null.
            switch ((ProductionIndex)r.Parent.TableIndex())
            {
                // <Expression> ::= <Expression> '@' <Expression>
                case ProductionIndex.Expression_At:

                    // '@' joins the evaluated values right away, at parse time, so any OBRETIX()
                    // field inside is read from the database here. The invariant number format
                    // makes a double such as 2.5 render as "2.5" under every culture.
                    ret = new StringToken(
                        String.Format(CultureInfo.InvariantCulture.NumberFormat,
                        "{0}{1}",
                        (r[0].Data as Token).GetObjectValue(),
                        (r[2].Data as Token).GetObjectValue()));

                    break;

                // <Expression> ::= <Expression> '@' Stringliteral
                case ProductionIndex.Expression_At_Stringliteral:

                    // The literal's raw text is appended with its quotes, and the StringToken
                    // constructor then drops every single quote in the joined text, e.g. 2.5 @
                    // 'mm' gives 2.5'mm' and is stored as 2.5mm.
                    ret = new StringToken(
                        String.Format(CultureInfo.InvariantCulture.NumberFormat,
                        "{0}{1}",
                        (r[0].Data as Token).GetObjectValue(),
                        r[2].Data
                        ));

                    break;

                // <Expression> ::= Stringliteral
                case ProductionIndex.Expression_Stringliteral:

                    // StringToken strips the quote characters, so 'abc' is stored as abc.
                    ret = new StringToken(r[0].Data.ToString());

                    break;

                // <Addexp> ::= <Addexp> '+' <Multexp>
                case ProductionIndex.Addexp_Plus:

                    // Only literal strings and '@' results are rejected here. A OBRETIX() field
                    // that holds text is a WTOperation, so it passes this check and fails later in
                    // MathOperation.GetDoubleValue.
                    if (this.ContainsStringData(r[0].Data, r[2].Data))
                    {
                        throw new InvalidMathOperationException("+");
                    }

                    // MathOperation only stores the operands; the arithmetic runs when the tree is
                    // evaluated, e.g. 2 + 3 gives 5 on each GetDoubleValue call.
                    ret = new MathOperation((Computable)r[0].Data, new PlusOper(), (Computable)r[2].Data);

                    break;

                // <Addexp> ::= <Addexp> '-' <Multexp>
                case ProductionIndex.Addexp_Minus:
                    if (this.ContainsStringData(r[0].Data, r[2].Data))
                    {
                        throw new InvalidMathOperationException("-");
                    }

                    ret = new MathOperation((Computable)r[0].Data, new MinusOper(), (Computable)r[2].Data);

                    break;

                // <Multexp> ::= <Multexp> '*' <Negateexp>
                case ProductionIndex.Multexp_Times:

                    if (ContainsStringData(r[0].Data, r[2].Data))
                    {
                        throw new InvalidMathOperationException("*");
                    }

                    ret = new MathOperation((Computable)r[0].Data, new MultiplyOper(), (Computable)r[2].Data);

                    break;

                // <Multexp> ::= <Multexp> '/' <Negateexp>
                case ProductionIndex.Multexp_Div:

                    if (this.ContainsStringData(r[0].Data, r[2].Data))
                    {
                        throw new InvalidMathOperationException("/");
                    }

                    ret = new MathOperation((Computable)r[0].Data, new DivideOper(), (Computable)r[2].Data);

                    break;

                // <Trigon> ::= Sin '(' Numberliteral ')'
                case ProductionIndex.Trigon_Sin_Lparen_Rparen:

                    // The argument is in degrees and is evaluated each time the TrigonOperation is
                    // read; Sin(30) gives 0.5 up to rounding.
                    ret = new TrigonOperation((Computable)r[2].Data, new SinOper());

                    break;

                // <Trigon> ::= Cos '(' Numberliteral ')'
                case ProductionIndex.Trigon_Cos_Lparen_Rparen:

                    ret = new TrigonOperation((Computable)r[2].Data, new CosOper());

                    break;

                // <Trigon> ::= Tan '(' Numberliteral ')'
                case ProductionIndex.Trigon_Tan_Lparen_Rparen:

                    ret = new TrigonOperation((Computable)r[2].Data, new TanOper());

                    break;

                // <Wt> ::= Wt '(' Wtidentifier ')'
                case ProductionIndex.Wt_Wt_Lparen_Wtidentifier_Rparen:

                    // Only the name is checked now; the database value is read each time the
                    // WTOperation is evaluated. For PartCut.ToolPart.AdjZVal the lookup reads the
                    // ToolParts row at the cut part's position.
                    ret = new WTOperation(CreateWTToolField((string)r[2].Data));

                    break;

                // <Iif> ::= Iif '(' <Compareexp> ',' <Expression> ',' <Expression> ')'
                case ProductionIndex.Iif_Iif_Lparen_Comma_Comma_Rparen:

                    // The condition must implement IIIFCompareExpression, as CompareExpression and
                    // IsNullOperation do; any other token in that slot is rejected.
                    if (!(r[2].Data is IIIFCompareExpression))
                    {
                        throw new InvalidCompareExpressionException();
                    }

                    // Both branches are stored, but IIFOperation evaluates only the one the
                    // condition selects, each time it is read.
                    ret = new IIFOperation((IIIFCompareExpression)r[2].Data, (Token)r[4].Data, (Token)r[6].Data);

                    break;

                // <Compareexp> ::= <Expression> '>' <Expression>
                case ProductionIndex.Compareexp_Gt:

                    // Compare rules build a CompareExpression that evaluates both sides on demand;
                    // the operator object decides between string and numeric comparison.
                    ret = new CompareExpression((Computable)r[0].Data, new GreaterThanOper(), (Computable)r[2].Data);

                    break;

                // <Compareexp> ::= <Expression> '<' <Expression>
                case ProductionIndex.Compareexp_Lt:

                    ret = new CompareExpression((Computable)r[0].Data, new LesserThanOper(), (Computable)r[2].Data);

                    break;

                // <Compareexp> ::= <Expression> '<=' <Expression>
                case ProductionIndex.Compareexp_Lteq:

                    ret = new CompareExpression((Computable)r[0].Data, new LesserThanOrEqualsOper(), (Computable)r[2].Data);

                    break;

                // <Compareexp> ::= <Expression> '>=' <Expression>
                case ProductionIndex.Compareexp_Gteq:

                    ret = new CompareExpression((Computable)r[0].Data, new GreaterThanOrEqualsOper(), (Computable)r[2].Data);

                    break;

                // <Compareexp> ::= <Expression> '=' <Expression>
                case ProductionIndex.Compareexp_Eq:

                    ret = new CompareExpression((Computable)r[0].Data, new EqualsOper(), (Computable)r[2].Data);

                    break;

                // <Compareexp> ::= <Expression> '!=' <Expression>
                case ProductionIndex.Compareexp_Exclameq:

                    ret = new CompareExpression((Computable)r[0].Data, new NotEqualsOper(), (Computable)r[2].Data);

                    break;

                // <Compareexp> ::= Stringliteral '=' <Expression>
                case ProductionIndex.Compareexp_Stringliteral_Eq:

                    // The literal becomes a StringToken without quotes, so 'abc' = OBRETIX(...)
                    // compares abc with the field value, ignoring case when both are strings.
                    ret = new CompareExpression(new StringToken(r[0].Data.ToString()), new EqualsOper(), (Computable)r[2].Data);

                    break; 

                // <Compareexp> ::= Stringliteral '!=' <Expression>
                case ProductionIndex.Compareexp_Stringliteral_Exclameq:

                    ret = new CompareExpression(new StringToken(r[0].Data.ToString()), new NotEqualsOper(), (Computable)r[2].Data);

                    break;

                // <Compareexp> ::= Stringliteral '=' Stringliteral
                case ProductionIndex.Compareexp_Stringliteral_Eq_Stringliteral:

                    ret = new CompareExpression(new StringToken(r[0].Data.ToString()), new EqualsOper(), new StringToken(r[2].Data.ToString()));

                    break;

                // <Compareexp> ::= Stringliteral '!=' Stringliteral
                case ProductionIndex.Compareexp_Stringliteral_Exclameq_Stringliteral:

                    ret = new CompareExpression(new StringToken(r[0].Data.ToString()), new NotEqualsOper(), new StringToken(r[2].Data.ToString()));

                    break;

                // <Compareexp> ::= Isnull '(' Wt '(' Wtidentifier ')' ')'  
                case ProductionIndex.Compareexp_Isnull_Lparen_Wt_Lparen_Wtidentifier_Rparen_Rparen:

                    // The Wtidentifier sits at index 4 because Isnull, '(', Wt and '(' come before
                    // it; the null test itself runs only when the condition is evaluated.
                    ret = new IsNullOperation(new WTOperation(CreateWTToolField((string)r[4].Data)));

                    break;


                // <Negateexp> ::= '-' <Value> 
                case ProductionIndex.Negateexp_Minus:

                    // The negated value is read at parse time. A OBRETIX() field under unary
                    // minus is therefore queried during parsing and must be numeric then.
                    ret = new NegNumber((Computable)r[1].Data);

                    break;


                // <Value> ::= Numberliteral
                case ProductionIndex.Value_Numberliteral:

                    // The terminal arrives as its lexeme string; Number parses it with the
                    // invariant culture, so 1.25 is read with a dot as the separator on any
                    // machine.
                    ret = new Number(r[0].Data);

                    break;

                // <Value> ::= '(' <Expression> ')' 
                case ProductionIndex.Value_Lparen_Rparen:

                    // Parentheses only group: the inner token is passed up unchanged, so (2 + 3) *
                    // 4 multiplies the MathOperation for 2 + 3 by 4, giving 20.
                    ret = r[1].Data;

                    break;
            }

            return ret;
        }

        private bool ContainsStringData(object leftData, object rightData)
        {
            // Only a StringToken counts as string data; OBRETIX() fields, iif() results and
            // comparisons pass this check whatever value they later produce.
            return (leftData is StringToken) || (rightData is StringToken);
        }

        private WTToolField CreateWTToolField(string WTIdentifier)
        {
            // A new WTToolField is made for each reference, bound to this interpreter's provider,
            // tool number and parts.
            WTToolField wt = new WTToolField(wtdp, toolNr, partNG, partCut, partHolder);

            // IsValid returns false only when the name has neither two nor three dot-separated
            // parts, e.g. a bare Tools; other bad names throw more specific messages from inside
            // IsValid.
            if (!wt.IsValid(WTIdentifier))
            {
                throw new InvalidSyntaxException(String.Format("Invalid field name '{0}' in OBRETIX() function.\n Table or field doesn't exist", WTIdentifier));
            }

            return wt;
        }
    }
}
