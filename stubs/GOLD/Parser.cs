// Stand-in for the GOLD parser engine's Parser (no package serves the engine), written from its
// caller CustomTool/CustomToolInterpreter.cs. LoadTables reads the symbols and rules from the text of
// the custom-tool formula grammar (the Grammar resource) instead of compiled tables. Parse runs a
// hand-written recursive-descent parser of that language and hands back, bottom-up, the reductions a
// table-driven parser of the grammar gives: each rule numbered by its place in the grammar text, a
// rule whose handle is one nonterminal passed over when TrimReductions is set. A syntax error keeps
// the offending token (with its column) and the symbols that could have stood there.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace GOLD
{
    /// <summary>
    /// LoadTables fills the symbol table and the numbered rules that every later step looks up by
    /// name or handle. Open stores the input and clears the queue. The first Parse then runs Run:
    /// Lex reads the lookahead, the descent methods take tokens and queue each Reduction message,
    /// and one Accept or error message goes at the end. CurrentToken and CurrentReduction refer to
    /// the token of the message Parse last returned, and ExpectedSymbols gives the terminals tested
    /// since the last token was taken.
    /// </summary>
    public class Parser
    {
        // The grammar's defined terminals as .NET patterns; every other terminal is its own text,
        // matched ignoring case. Of all terminals that match, the longest wins.
        private static readonly Dictionary<string, Regex> definedTerminals = new Dictionary<string, Regex>
        {
            { "StringLiteral", new Regex(@"\G'[^']*'") },
            { "NumberLiteral", new Regex(@"\G[0-9]+(\.[0-9]+)?") },
            { "WTIdentifier", new Regex(@"\G[\p{L}_][\p{L}\p{Nd}_-]*(\.[\p{L}_][\p{L}\p{Nd}_-]*)+") },
        };

        // by name; nonterminals as <Name>
        private Dictionary<string, Symbol> symbols;
        private List<Production> productions;

        private string input;
        private int pos;
        private Token lookahead;
        private List<Symbol> expected = new List<Symbol>();
        private Queue<KeyValuePair<ParseMessage, Token>> messages;
        private Token messageToken;

        public bool TrimReductions { get; set; }

        private class ParseStop : Exception
        {
            internal readonly ParseMessage Kind;

            internal ParseStop(ParseMessage kind)
            {
                this.Kind = kind;
            }
        }

        // Reads the grammar text: "parameter" and {set} lines are skipped, Name = ... defines a
        // terminal, <Head> ::= ... | ... gives the rules in order; ! starts a comment.
        public bool LoadTables(BinaryReader reader)
        {
            string text = Encoding.UTF8.GetString(reader.ReadBytes((int)reader.BaseStream.Length));
            symbols = new Dictionary<string, Symbol>();
            List<Production> rules = new List<Production>();
            AddSymbol("EOF", SymbolType.End);
            AddSymbol("Error", SymbolType.Error);
            AddSymbol("Whitespace", SymbolType.Noise);
            Symbol head = null;

            foreach (string textLine in text.Split('\n'))
            {
                string line = StripComment(textLine).Trim();
                if (line.Length == 0 || line[0] == '"' || line[0] == '{')
                {
                    continue;
                }

                int rule = line.IndexOf("::=");
                if (rule > 0)
                {
                    head = AddSymbol(line.Substring(0, rule).Trim(), SymbolType.Nonterminal);
                    line = "|" + line.Substring(rule + 3);
                }
                else if (line[0] != '|')
                {
                    string name = line.Split('=')[0].Trim();
                    if (!definedTerminals.ContainsKey(name))
                    {
                        return false;
                    }
                    AddSymbol(name, SymbolType.Content);
                    continue;
                }

                foreach (string alternative in line.Substring(1).Split('|'))
                {
                    List<Symbol> handle = new List<Symbol>();
                    foreach (Match m in Regex.Matches(alternative, @"<[^>]+>|'[^']*'|\S+"))
                    {
                        handle.Add(m.Value[0] == '<' ? AddSymbol(m.Value, SymbolType.Nonterminal) : AddSymbol(m.Value.Trim('\''), SymbolType.Content));
                    }
                    rules.Add(new Production(rules.Count, head, handle));
                }
            }

            productions = rules;
            return rules.Count > 0;
        }

        private Symbol AddSymbol(string name, SymbolType type)
        {
            Symbol s;
            if (!symbols.TryGetValue(name, out s))
            {
                s = new Symbol(type == SymbolType.Nonterminal ? name.Trim('<', '>') : name, type);
                symbols.Add(name, s);
            }
            return s;
        }

        private static string StripComment(string line)
        {
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                if (line[i] == '\'')
                {
                    quoted = !quoted;
                }
                else if (line[i] == '!' && !quoted)
                {
                    return line.Substring(0, i);
                }
            }
            return line;
        }

        public void Open(TextReader reader)
        {
            input = reader.ReadToEnd();
            messages = null;
        }

        // The whole text is parsed on the first call; each call then hands back the next message.
        // Accept or an error stays the answer to further calls.
        public ParseMessage Parse()
        {
            if (productions == null)
            {
                return ParseMessage.NotLoadedError;
            }
            if (messages == null)
            {
                Run();
            }

            KeyValuePair<ParseMessage, Token> message = messages.Count > 1 ? messages.Dequeue() : messages.Peek();
            messageToken = message.Value;
            return message.Key;
        }

        public Token CurrentToken()
        {
            return messageToken;
        }

        public object CurrentReduction
        {
            get { return messageToken.Data; }
            set { messageToken.Data = value; }
        }

        public SymbolList ExpectedSymbols()
        {
            SymbolList list = new SymbolList();
            foreach (Symbol s in expected)
            {
                list.Add(s);
            }
            return list;
        }

        private void Run()
        {
            messages = new Queue<KeyValuePair<ParseMessage, Token>>();
            expected.Clear();
            pos = 0;
            try
            {
                lookahead = Lex();
                Token root = Expression();
                Expect("EOF");
                messages.Enqueue(new KeyValuePair<ParseMessage, Token>(ParseMessage.Accept, root));
            }
            catch (ParseStop stop)
            {
                messages.Enqueue(new KeyValuePair<ParseMessage, Token>(stop.Kind, lookahead));
            }
        }

        // Reads the next token, whitespace skipped
        private Token Lex()
        {
            while (pos < input.Length && char.IsWhiteSpace(input[pos]))
            {
                pos++;
            }

            Symbol best = null;
            int length = 0;
            foreach (Symbol s in symbols.Values.Where(s => s.Type == SymbolType.Content))
            {
                int n = 0;
                Regex pattern;
                if (definedTerminals.TryGetValue(s.Name, out pattern))
                {
                    n = pattern.Match(input, pos).Length;
                }
                else if (pos + s.Name.Length <= input.Length && string.Compare(input, pos, s.Name, 0, s.Name.Length, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    n = s.Name.Length;
                }
                if (n > length)
                {
                    best = s;
                    length = n;
                }
            }

            int column = pos - (pos == 0 ? -1 : input.LastIndexOf('\n', pos - 1));
            Token t;
            if (pos == input.Length)
            {
                t = new Token(Sym("EOF"), "");
            }
            else if (best == null)
            {
                lookahead = new Token(Sym("Error"), input[pos].ToString());
                lookahead.Position().Column = column;
                throw new ParseStop(ParseMessage.LexicalError);
            }
            else
            {
                t = new Token(best, input.Substring(pos, length));
            }
            t.Position().Column = column;
            pos += length;
            return t;
        }

        private Symbol Sym(string name)
        {
            Symbol s;
            if (!symbols.TryGetValue(name, out s))
            {
                throw new ParseStop(ParseMessage.InternalError);
            }
            return s;
        }

        // Whether the lookahead is that terminal; if not, it joins the symbols expected here
        private bool Next(string name)
        {
            Symbol s = Sym(name);
            if (lookahead.Parent == s)
            {
                return true;
            }
            if (!expected.Contains(s))
            {
                expected.Add(s);
            }
            return false;
        }

        /// <summary>
        /// Reading a token queues no message, so Parse never answers TokenRead here, unlike the
        /// GOLD engine, which reports each token it reads as TokenRead before acting on it.
        /// </summary>
        private Token Take()
        {
            Token t = lookahead;
            expected.Clear();
            lookahead = Lex();
            return t;
        }

        private Token Expect(string name)
        {
            if (!Next(name))
            {
                throw new ParseStop(ParseMessage.SyntaxError);
            }
            return Take();
        }

        private Token Reduce(string head, params Token[] handle)
        {
            Symbol h = Sym(head);
            Production p = productions.Find(q => q.Head == h && q.Handle.SequenceEqual(handle.Select(t => t.Parent)));
            if (p == null)
            {
                throw new ParseStop(ParseMessage.InternalError);
            }
            return Reduce(p, handle);
        }

        private Token Reduce(Production p, params Token[] handle)
        {
            Reduction r = new Reduction(p);
            foreach (Token t in handle)
            {
                r.Add(t);
            }
            Token token = new Token(p.Head, r);
            messages.Enqueue(new KeyValuePair<ParseMessage, Token>(ParseMessage.Reduction, token));
            return token;
        }

        // Takes a token up the rules whose handle is one nonterminal (<Iif> ::= <Value>, ...) to
        // the nonterminal asked for, at the moment a table-driven parser would reduce them
        private Token Lift(Token t, string target)
        {
            Symbol goal = Sym(target);
            while (t.Parent != goal)
            {
                Production p = UnitRule(t.Parent, goal);
                if (p == null)
                {
                    throw new ParseStop(ParseMessage.InternalError);
                }
                if (TrimReductions)
                {
                    t.Parent = p.Head;
                }
                else
                {
                    t = Reduce(p, t);
                }
            }
            return t;
        }

        private Production UnitRule(Symbol from, Symbol goal)
        {
            return productions.Find(p => p.Handle.Count == 1 && p.Handle[0] == from && (p.Head == goal || UnitRule(p.Head, goal) != null));
        }

        // <Expression> ::= <Expression> '@' <Addexp> | <Expression> '@' StringLiteral | StringLiteral | <Addexp>
        private Token Expression()
        {
            Token left = Next("StringLiteral") ? Reduce("<Expression>", Take()) : Lift(Addexp(), "<Expression>");
            while (Next("@"))
            {
                Token at = Take();
                left = Reduce("<Expression>", left, at, Next("StringLiteral") ? Take() : Lift(Addexp(), "<Addexp>"));
            }
            return left;
        }

        // <Addexp> ::= <Addexp> '+' <Multexp> | <Addexp> '-' <Multexp> | <Multexp>
        private Token Addexp()
        {
            Token left = Multexp();
            while (Next("+") || Next("-"))
            {
                left = Lift(left, "<Addexp>");
                Token op = Take();
                left = Reduce("<Addexp>", left, op, Lift(Multexp(), "<Multexp>"));
            }
            return left;
        }

        // <Multexp> ::= <Multexp> '*' <Negateexp> | <Multexp> '/' <Negateexp> | <Negateexp>
        private Token Multexp()
        {
            Token left = Negateexp();
            while (Next("*") || Next("/"))
            {
                left = Lift(left, "<Multexp>");
                Token op = Take();
                left = Reduce("<Multexp>", left, op, Lift(Negateexp(), "<Negateexp>"));
            }
            return left;
        }

        // <Negateexp> ::= '-' <Value> | <Trigon>
        private Token Negateexp()
        {
            if (!Next("-"))
            {
                return Trigon();
            }
            Token minus = Take();
            return Reduce("<Negateexp>", minus, Value());
        }

        // <Trigon> ::= sin '(' <Expression> ')' | cos ... | tan ... | <Wt>
        private Token Trigon()
        {
            if (!(Next("sin") || Next("cos") || Next("tan")))
            {
                return Wt();
            }
            return Reduce("<Trigon>", Take(), Expect("("), Expression(), Expect(")"));
        }

        // <Wt> ::= OBRETIX '(' WTIdentifier ')' | <Iif>
        private Token Wt()
        {
            if (!Next("OBRETIX"))
            {
                return Iif();
            }
            return Reduce("<Wt>", Take(), Expect("("), Expect("WTIdentifier"), Expect(")"));
        }

        // <Iif> ::= iif '(' <Compareexp> ',' <Expression> ',' <Expression> ')' | <Value>
        private Token Iif()
        {
            if (!Next("iif"))
            {
                return Value();
            }
            return Reduce("<Iif>", Take(), Expect("("), Compareexp(), Expect(","), Expression(), Expect(","), Expression(), Expect(")"));
        }

        // <Compareexp> ::= <Addexp> gt <Addexp> | ... | StringLiteral '=' <Addexp> | ...
        //               |  IsNull '(' OBRETIX '(' WTIdentifier ')' ')' | <Value>
        private Token Compareexp()
        {
            if (Next("IsNull"))
            {
                return Reduce("<Compareexp>", Take(), Expect("("), Expect("OBRETIX"), Expect("("), Expect("WTIdentifier"), Expect(")"), Expect(")"));
            }
            if (Next("StringLiteral"))
            {
                Token literal = Take();
                Token op = Next("=") ? Take() : Expect("!=");
                return Reduce("<Compareexp>", literal, op, Next("StringLiteral") ? Take() : Lift(Addexp(), "<Addexp>"));
            }

            Token left = Addexp();
            foreach (string name in new[] { "gt", "lt", "lt=", "gt=", "=", "!=" })
            {
                if (Next(name))
                {
                    left = Lift(left, "<Addexp>");
                    Token op = Take();
                    return Reduce("<Compareexp>", left, op, Lift(Addexp(), "<Addexp>"));
                }
            }
            if (left.Parent != Sym("<Value>"))
            {
                throw new ParseStop(ParseMessage.SyntaxError);
            }
            return Lift(left, "<Compareexp>");
        }

        // <Value> ::= NumberLiteral | '(' <Expression> ')'
        private Token Value()
        {
            if (Next("NumberLiteral"))
            {
                return Reduce("<Value>", Take());
            }
            return Reduce("<Value>", Expect("("), Expression(), Expect(")"));
        }
    }
}
