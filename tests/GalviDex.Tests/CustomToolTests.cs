/*
 * Evaluates formulas of the custom tool interpreter on tool 901 with two parts, inserted once into
 * the shared database of the data collection. Eval builds an interpreter for tool 901 with part
 * 901 at position 1 given twice and part 902 at position 2, requires the parse to succeed, and
 * returns the result value. Errors surface as exceptions, which the last three tests catch and
 * check by type and message.
 */
using System;
using System.IO;
using System.Linq;
using GalviDex.Base;
using GalviDex.WTCAMInterface.CustomTool;
using Xunit;

namespace GalviDex.Tests
{
    [Collection("data")]
    public class CustomToolTests
    {
        private readonly WTDataProvider wtdp;

        public CustomToolTests(DataFixture f)
        {
            wtdp = f.Wtdp;
            // xunit builds a new instance for every test on the same fixture database, so the rows
            // are added only when tool 901 is not there yet.
            if (!wtdp.OpenDataset("SELECT Nr FROM Tools WHERE Nr = @A", new[] { "@A" }, new object[] { 901 }).IsEmpty())
                return;
            // Drawing is NULL so that IsNull picks the default branch.
            Exec("INSERT INTO Tools (Nr, Descript, DMC, Drawing) VALUES (@A, @B, @C, NULL)", 901, "End mill", 10f);
            Exec("INSERT INTO Parts (ID, Descript, DMC, Cutter) VALUES (@A, @B, @C, @D)", 901, "End mill D10", 10f, true);
            Exec("INSERT INTO Parts (ID, Descript, DMC, Cutter) VALUES (@A, @B, @C, @D)", 902, "ER32", 40f, false);
            // AdjZVal 35.5 on position 1 gives the 81 checked below: 10 + 2 * 35.5.
            Exec("INSERT INTO ToolParts (ToolNr, Pos, PartID, AdjZVal) VALUES (@A, @B, @C, @D)", 901, 1, 901, 35.5f);
            Exec("INSERT INTO ToolParts (ToolNr, Pos, PartID, AdjZVal) VALUES (@A, @B, @C, @D)", 901, 2, 902, 0f);
        }

        private void Exec(string sql, params object[] values)
        {
            // Binds the k-th value to the k-th of @A to @D.
            wtdp.ExecuteNonQuery(sql, new[] { "@A", "@B", "@C", "@D" }.Take(values.Length).ToArray(), values);
        }

        private object Eval(string formula)
        {
            var interpreter = new CustomToolInterpreter(wtdp, 901, new PartData(901, 1), new PartData(901, 1), new PartData(902, 2));
            Assert.True(interpreter.Parse(formula));
            // The value is a double for numbers and a string for text.
            return interpreter.result.Value;
        }

        [Fact]
        public void AFormulaOverToolAndToolPartFieldsIsEvaluated()
        {
            Assert.Equal(81.0, Eval("OBRETIX(Tools.DMC) + 2 * OBRETIX(PartCut.ToolPart.AdjZVal)"));
        }

        /// <summary>
        /// Angles are in degrees: sin 30 + cos 60 + tan 45 = 0.5 + 0.5 + 1 = 2; the true Cutter
        /// flag counts as 1, so 40 - 1 = 39.
        /// </summary>
        [Theory]
        [InlineData("1 + 2 * 3", 7)]
        [InlineData("(1 + 2) * 3", 9)]
        [InlineData("10 - 3 - 2", 5)]
        [InlineData("-2 * 3 - -(1 + 2)", -3)]
        [InlineData("sin(30) + cos(60) + tan(45)", 2)]
        [InlineData("OBRETIX(PartHolder.DMC) - OBRETIX(PartNG.Cutter)", 39)]
        public void ArithmeticKeepsPrecedenceAndWorksInDegrees(string formula, double expected)
        {
            // Compared to 9 decimals, as the trigonometric results are not exact.
            Assert.Equal(expected, (double)Eval(formula), 9);
        }

        /// <summary>
        /// @ joins text and numbers (2.5 becomes "2.5"); = compares text ignoring case; field names
        /// ignore case as in partng.descript.
        /// </summary>
        [Theory]
        [InlineData("'D=' @ 2.5 @ 'mm'", "D=2.5mm")]
        [InlineData("'abc'", "abc")]
        [InlineData("OBRETIX(Tools.Descript) @ ' ' @ OBRETIX(partng.descript)", "End mill End mill D10")]
        [InlineData("iif(1 gt 2, 'y', 'n')", "n")]
        [InlineData("iif(1 lt 2, 'y', 'n')", "y")]
        [InlineData("iif(2 lt= 2, 'y', 'n')", "y")]
        [InlineData("iif(OBRETIX(Tools.DMC) = 10, 'y', 'n')", "y")]
        [InlineData("iif(2 != 2, 'y', 'n')", "n")]
        [InlineData("iif('ab' = 'AB', 'y', 'n')", "y")]
        [InlineData("iif('End mill' != OBRETIX(Tools.Descript), 'y', 'n')", "n")]
        [InlineData("iif(IsNull(OBRETIX(Tools.Drawing)), 'none', OBRETIX(Tools.Drawing))", "none")]
        [InlineData("iif(IsNull(OBRETIX(Tools.Descript)), 'none', OBRETIX(Tools.Descript))", "End mill")]
        public void StringsAreJoinedAndIifPicksByItsComparison(string formula, string expected)
        {
            Assert.Equal(expected, Eval(formula));
        }

        [Fact]
        public void AByteFieldIsANumber()
        {
            // Uses its own database file so the added column does not touch the shared one.
            string path = Path.Combine(Path.GetTempPath(), "galvidex-byte-" + Guid.NewGuid().ToString("N") + ".mdb");
            DataFixture.MakeDb(path, "schema.sql");
            using (var bytes = new WTOleDbDataProvider(path))
            {
                // Jet's Byte type; the stand-in gives a TINYINT column as System.Byte.
                bytes.ExecuteNonQuery("ALTER TABLE Tools ADD COLUMN Grade TINYINT");
                // 3 is stored in the byte column; the formula must give 3 * 2 = 6 as a double.
                bytes.ExecuteNonQuery("INSERT INTO Tools (Nr, Grade) VALUES (@A, @B)", new[] { "@A", "@B" }, new object[] { 901, 3 });
                var interpreter = new CustomToolInterpreter(bytes, 901, new PartData(901, 1), new PartData(901, 1), new PartData(902, 2));
                Assert.True(interpreter.Parse("OBRETIX(Tools.Grade) * 2"));
                Assert.Equal(6.0, interpreter.result.Value);
            }
            File.Delete(path);
        }

        /// <summary>
        /// Holder is no known table, so it is a syntax error; text in arithmetic and a plain number
        /// as an iif condition raise their own errors.
        /// </summary>
        [Theory]
        [InlineData("OBRETIX(Tools.Nope)", typeof(WTDataFieldNotFoundException))]
        [InlineData("OBRETIX(Holder.DMC)", typeof(InvalidSyntaxException))]
        [InlineData("('a') + 1", typeof(InvalidMathOperationException))]
        [InlineData("OBRETIX(Tools.Descript) * 2", typeof(InvalidMathOperationException))]
        [InlineData("iif(5, 1, 0)", typeof(InvalidCompareExpressionException))]
        public void BadFieldsAndOperandsRaiseTheirErrors(string formula, Type expected)
        {
            Assert.IsType(expected, Record.Exception(() => Eval(formula)));
        }

        /// <summary>
        /// Positions count characters from 1: in "1 + * 2" the '*' is the 5th, and in the iif case
        /// the comma is the 10th, where a comparison operator was needed.
        /// </summary>
        [Theory]
        [InlineData("1 + * 2", "position: 5\nInvalid: *\nExpected is one of the following: '-', sin, cos, tan, OBRETIX, iif, NumberLiteral, '('")]
        [InlineData("iif(1 + 2, 1, 0)", "position: 10\nInvalid: ,")]
        [InlineData("2 3", "position: 3\nInvalid: 3\nExpected is one of the following: '*', '/', '+', '-', '@', (EOF)")]
        [InlineData("1 # 2", "position: 3\nInvalid: #")]
        public void SyntaxErrorsTellTheirColumn(string formula, string message)
        {
            // Contains lets the message hold more text around the expected part.
            Assert.Contains(message, Assert.IsType<InvalidSyntaxException>(Record.Exception(() => Eval(formula))).Message);
        }
    }
}
