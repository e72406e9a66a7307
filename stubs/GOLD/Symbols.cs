// Stand-in for the GOLD parser engine's Symbol, Group, Position, Production and Reduction (no
// package serves the engine). Written from their callers in src/GOLD/GOLDMisc.cs and
// CustomTool/CustomToolInterpreter.cs: the members those call, and what stubs/GOLD/Parser.cs needs.
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace GOLD
{
    // A terminal or nonterminal of the grammar, as Parser.LoadTables reads it from the grammar text
    public class Symbol
    {
        internal readonly string Name;
        private readonly SymbolType type;

        internal Symbol(string name, SymbolType type)
        {
            this.Name = name;
            this.type = type;
        }

        public SymbolType Type
        {
            get { return type; }
        }

        // The formula language has no groups (comments or blocks)
        public Group Group
        {
            get { return null; }
        }

        // <Nonterminal>, a terminal (quoted when it is not a plain word, or when asked) or (EOF)
        public string Text(bool alwaysDelimitTerminals)
        {
            switch (type)
            {
                case SymbolType.Nonterminal:
                    return "<" + Name + ">";
                case SymbolType.Content:
                    return alwaysDelimitTerminals || !Regex.IsMatch(Name, @"^\w+$") ? "'" + Name + "'" : Name;
                default:
                    return "(" + Name + ")";
            }
        }
    }

    public class Group
    {
    }

    // Where a token was read; the first character of a line is column 1
    public class Position
    {
        public int Column { get; internal set; }
    }

    // One rule of the grammar; its table index is its place in the grammar text, counted from 0
    public class Production
    {
        internal readonly Symbol Head;
        internal readonly List<Symbol> Handle;
        private readonly int index;

        internal Production(int index, Symbol head, List<Symbol> handle)
        {
            this.index = index;
            this.Head = head;
            this.Handle = handle;
        }

        public int TableIndex()
        {
            return index;
        }
    }

    // The tokens of one reduced rule; a nonterminal token's Data is its Reduction or what replaced it
    public class Reduction : TokenList
    {
        private readonly Production parent;

        internal Reduction(Production parent)
        {
            this.parent = parent;
        }

        public Production Parent
        {
            get { return parent; }
        }
    }
}
