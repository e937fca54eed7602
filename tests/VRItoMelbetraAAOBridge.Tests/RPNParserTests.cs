/*
 * Checks RPNParser.Parse on arithmetic, on comparisons that give 1 or 0, on if/els branches and on
 * the s7/l7 store and load. Division by zero and an empty stack give 0, and dnor and rnor bring
 * any angle, even a huge one, into one turn.
 */
using Xunit;

namespace VRItoMelbetraAAOBridge.Tests
{
    public class RPNParserTests
    {
        private readonly RPNParser parser = new RPNParser();

        [Theory]
        [InlineData("10 3 -", 7)]
        [InlineData("30000000 1000000 / 2 *", 60)]
        [InlineData("5 3 >", 1)]
        [InlineData("5 3 ==", 0)]
        [InlineData("1 if{ 11 } els{ 22 }", 11)]
        [InlineData("0 if{ 11 } els{ 22 }", 22)]
        [InlineData("4 s7 l7 *", 16)]
        [InlineData("1 0 /", 0)]
        [InlineData("*", 0)]
        [InlineData("-30 dnor", 330)]
        public void Evaluates(string expression, double expected)
        {
            Assert.Equal(expected, parser.Parse(expression));
        }

        [Theory]
        [InlineData("1e300 dnor", 360)]
        [InlineData("-1e300 rnor", 2 * System.Math.PI)]
        public void NormalisesHugeAnglesIntoOneTurn(string expression, double turn)
        {
            Assert.InRange(parser.Parse(expression), 0, turn);
        }

        [Fact]
        public void NormalisingAnInfiniteAngleEnds()
        {
            // 0 ln is negative infinity; the test needs dnor to return on it, and it returns NaN.
            Assert.Equal(double.NaN, parser.Parse("0 ln dnor"));
        }
    }
}
