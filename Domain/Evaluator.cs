/*
 * Turns a parse tree from Grammar into the text of a lambda-style expression by recursing through
 * Evaluate, one string fragment per node. Commands and values become functions over m, i and o,
 * chained with "*" so each piece hands its value and those three on to the next. Program text
 * accumulates in the shared builder field, which must be cleared between programs, as Translator
 * does.
 */
using Diggins.Jigsaw;
using System;
using System.Text;

namespace Domain
{
  public class Evaluator
    {
        public StringBuilder builder { get; private set; }
        public StringBuilder blockBuilder { get; private set; }
        /// <summary>
        /// Guard fragments take a value v and pass it on with m, i and o only when isNum or isBool
        /// holds for it, otherwise yielding error.
        /// </summary>
        private string checkNum="( ^ v => ^ m => ^ i => ^ o => isNum v then (v ! ( m ! i ! o ) ) else error )";
        private string checkBool="( ^ v => ^ m => ^ i => ^ o => isBool v then (v ! ( m ! i ! o ) ) else error )";
        public Evaluator()
        {
            builder = new StringBuilder();
            blockBuilder = new StringBuilder();
        }

        /// <summary>
        /// Dispatches on the node label, which is the name of the Grammar rule that made the node;
        /// any label not handled here, such as While, reaches the default case and throws.
        /// </summary>
        public string Evaluate(Node n)
        {
            switch(n.Label)
            {
                // Commands are joined in source order, so three commands a, b, c give "a*b*c".
                case "Program":
                    builder.Append(Evaluate(n[0]));
                    for (int i = 1; i < n.Count; i++)
                    {
                        builder.Append("*");
                        builder.Append(Evaluate(n[i]));
                    }
                    return builder.ToString();
                case "VarDecl":
                    // n[0] is the identifier and n[1] the expression, whose value is bound in m
                    // under that name before continuing.
                    return String.Format("{0} * ( ^ v => ^ m => ^ i => ^ o => ( m[ {1} / v ] ! i ! o ) )", Evaluate(n[1]),n[0].Text);
                case "output":
                    return String.Format("{0} * ( ^ v => ^ m => ^ i => ^ o => ( m ! i ! v & o ) )", Evaluate(n[0]));
                case "If":
                    // n[0] is the ParenExpr, so n[0][0] is the condition inside the parentheses;
                    // its value must pass checkBool before a branch is chosen, and a missing else
                    // becomes a fragment that passes m, i and o through unchanged.
                    return String.Format("{0} * {3} * ( ^ v => ^ m => ^ i => ^ o => v = true then {1} else {2} )", Evaluate(n[0][0]), Evaluate(n[1]), n.Count == 3 ? Evaluate(n[2]) : "( ^ m => ^ i => ^ o => ( m ! i ! o ) )",checkBool);
                case "Else":
                    return Evaluate(n[0]);
                case "Block":
                    // A local builder gives each nested block its own text; only the first command
                    // is parenthesised, and the rest follow joined with "*".
                    var blockBuilder = new StringBuilder(String.Format("( {0} )", Evaluate(n[0])));
                    for (int i = 1; i < n.Count; i++)
                    {
                        blockBuilder.Append("*");
                        blockBuilder.Append(Evaluate(n[i]));
                    }
                    return blockBuilder.ToString();
                case "Expr":
                    switch(n[0].Label)
                    {
                        case "read":
                            // Reading yields error on empty input; otherwise head i becomes the
                            // value and tail i the remaining input.
                            return "( ^ m => ^ i => ^ o => empty i then error else ( head i ! ( m ! tail i ! o ) ) )";
                        case "False":
                          return "( ^ m => ^ i => ^ o => ( false ! ( m ! i ! o ) ) )";
                        case "True":
                            return "( ^ m => ^ i => ^ o => ( true ! ( m ! i ! o ) ) ) ";
                        case "Integer":
                            return String.Format("( ^ m => ^ i => ^ o => ( {0} ! ( m ! i ! o ) ) )", n.Text);
                        case "BinaryExpr":
                            // Children alternate operand, operator, operand, so k steps over
                            // operators and the result nests leftward: for "1 + 2 + 3" the first
                            // pass wraps 1 and 2, the second wraps that fragment and 3.
                            var left = Evaluate(n[0][0]);
                            for (int k = 1; k < n[0].Count; k += 2)
                            switch(n[0][k].Text)
                            {
                                case "+":
                                    // Both operands of "+" pass through checkNum; "=" below
                                    // applies no type guard.
                                    left = String.Format("( {0} * {2} * ( ^ v1 => {1} * {2} * ( ^ v2 => ( v1 + v2 ! ( m ! i ! o ) ) ) ) )",left ,Evaluate(n[0][k + 1]), checkNum);
                                    break;
                                case "=":
                                    left = String.Format("( {0} * ^ v1 => {1}  * ^ v2 => ( v1 = v2 ! ( m ! i ! o ) ) )",left,Evaluate(n[0][k + 1]));
                                    break;
                                default:
                                    throw new Exception("unsupported binary operation");
                            }
                            return left;
                        case "PrefixExpr":
                            switch(n[0][0].Text)
                            {
                                case "not":
                                    var operandExpr = n[0][1];
                                    var v = Evaluate(operandExpr.Label == "ParenExpr" ? operandExpr[0] : operandExpr);
                                    return String.Format("( {0} * {1} * ^ v => ( not v ! ( m ! i ! o ) ) )",v,checkBool);
                                default:
                                    throw new Exception("unsupported unary operation");
                            }
                        case "Identifier":
                            return String.Format("( ^ m => ^ i => ^ o => m[{0}] = unbound then error else ( m[{0}] ! ( m ! i ! o ) ) )", n.Text);
                        default:
                            return "error";
                    }
                // These cases serve leaf nodes reached directly, such as operands inside
                // BinaryExpr, which carry no Expr wrapper.
                case "Identifier":
                    return String.Format("( ^ m => ^ i => ^ o => m[{0}] = unbound then error else ( m[{0}] ! ( m ! i ! o ) ) )", n.Text);
                case "False":
                    return "( ^ m => ^ i => ^ o => ( false ! ( m ! i ! o ) ) )";
                case "True":
                    return "( ^ m => ^ i => ^ o => ( true ! ( m ! i ! o ) ) ) ";
                case "Integer":
                    return String.Format("( ^ m => ^ i => ^ o => ( {0} ! ( m ! i ! o ) ) )" , n.Text);
                default:
                    {
                        throw new Exception("unsupported comman or exprecion");
                    }
            }
        }
    }
}
