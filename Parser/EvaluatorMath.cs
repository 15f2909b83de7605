/*
 * Renders a parsed program tree as text in a lambda-style notation instead of running it. Each
 * case returns a fixed template with its children's renderings put in its placeholders. Stages are
 * chained with '*', and the templates for checked operations add isNum or isBool after an operand.
 * The two public StringBuilder fields are shared by every recursive call, and each call clears
 * both at its start.
 */
using Diggins.Jigsaw;
using System;
using System.Linq;
using System.Text;

namespace Parser
{
    public class Evaluator4
    {

        public StringBuilder builder = new StringBuilder();
        public StringBuilder blockBuilder = new StringBuilder();
        public string Evaluate(Node n)
        {
            builder.Clear();
            blockBuilder.Clear();
            switch (n.Label)
            {
                case "Program":
                    builder.Append(Evaluate(n[0]));
                    for (int i = 1; i < n.Count; i++)
                    {
                        builder.Append("*");
                        builder.Append(Evaluate(n[i]));
                    }
                    return builder.ToString();

                case "VarDecl":
                    // The expression's rendering fills {0}, and the variable name is placed inside
                    // the m[ ... / v ] part.
                    return string.Format("{0} * (^ v => ^ m => ^ i => ^ o => ( m[ {1} / v ] ! i ! o ))", Evaluate(n[1]), n[0].Text);


                case "output":
                    return string.Format("{0} * (^ v => ^ m => ^ i => ^ o => (m ! i ! v & o))", Evaluate(n[0]));

                case "If":
                    // This template always reads three children: the condition, the then block and
                    // the Else node.
                    return string.Format("{0} * ckeckBool * (^ v => ^ m => ^ i => ^ o => v = true then {1} else {2})", Evaluate(n[0]), Evaluate(n[1]), Evaluate(n[2]) );

                case "Else":
                    return Evaluate(n[0]);

                case "Block":
                    blockBuilder.Append(Evaluate(n[0]));
                    for (int i = 1; i < n.Count; i++)
                    {
                        blockBuilder.Append("*");
                        blockBuilder.Append(Evaluate(n[i]));
                    }
                    // The text is copied out before blockBuilder is cleared and the copy returned.
                    string temp = blockBuilder.ToString();
                    blockBuilder.Clear();
                    return temp;

                case "Expr":
                    switch (n[0].Label)
                    {
                        case "read":
                            // read has no children, so its template is a constant string.
                            return "^ m => ^ i => ^ o => empty i then error else ( head i ! ( m ! tail i ! o ))";

                        case "False":

                            return "false";
                        case "True":

                            return "true";

                        case "Integer":

                            return n.Text;

                        // Only the operator at index 1 and the operands at indexes 0 and 2 are
                        // rendered; '+' adds an isNum stage after each operand, while '=' has
                        // none.
                        case "BinaryExpr":
                            //binary expr
                            switch (n[0][1].Text)
                            {
                                case "+":
                                    return string.Format(
                                        "{0} * isNum * ^ v1 => {1} * isNum * ^ v2 => ( v1 + v2 ! ( m ! i ! o ))", Evaluate( n[0][0]), Evaluate(n[0][2]));
                                      


                                case "=":
                                    return string.Format(
                                        "{0} * ^ v1 => {1}  * ^ v2 => ( v1 = v2 ! ( m ! i ! o ))", Evaluate(n[0][0]), Evaluate(n[0][2]));
                                    
                                default:
                                    throw new Exception("unsupported binary operation");
                            }
                        //prefix expr
                        case "PrefixExpr":
                            switch (n[0][0].Text)
                            {
                                case "not":
                                    var prefixExpr = n[0][1];
                                    // The operand's first child is rendered, which for a
                                    // parenthesised operand is its inner Expr.
                                    var result = Evaluate(prefixExpr[0]); //log eval
                                    return string.Format("{0} * isBool * ^ v => (not v ! ( m ! i ! o ))", result);
                                    
                                default:
                                    throw new Exception("unsupported unary operation");
                            }

                        case "Identifier":
                            return n.Text;
                    };
                    // An Expr child label with no case above ends in the literal "error".
                    break;

                case "Identifier":

                    return n.Text;


                case "False":
                    return "false";
                case "True":
                    return "true";


                case "Integer":
                    return n.Text;
                

                default:
                    throw new Exception("unsupported comman or exprecion");

            }
            return "error";
        }

    }



}
