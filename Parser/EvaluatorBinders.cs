/*
 * Interprets a parsed program tree recursively, dispatching on each node's label and handing
 * effects and value wrapping to the Utilities combinators. Expression cases return a DomainPair
 * whose Fst holds the computed Value, and the cases that read an expression take that Fst. Program
 * and Block evaluate every child against the same incoming state and keep only the last result.
 * While feeds its block's result back in as the next iteration's state. An unknown label throws,
 * and an unhandled Expr child falls through to an Error.
 */
using Diggins.Jigsaw;
using Domains;
using Lambda;
using System;
using System.Linq;

namespace Parser
{
    class Evaluator
    {

        /// <summary>
        /// Callers below cast the results with 'as': expressions are expected to yield a
        /// DomainPair, and a block run by While is expected to yield a State.
        /// </summary>
        public Domain Evaluate(Node n, State state)
        {
            switch (n.Label)
            {
                // Each command gets the original state, and only the last command's result is
                // returned; an empty program returns null.
                case "Program":
                    Domain programResult = null;
                    for (int i = 0; i < n.Count; i++)
                    {
                        programResult = Evaluate(n[i], state);
                    }
                    return programResult;

                case "VarDecl":
                    
                    // n[0] is the Identifier node and n[1] the Expr, and only the value half (Fst)
                    // of the expression's pair is bound.
                    var value = (Evaluate(n[1], state) as DomainPair).Fst as Value;
                    return Utilities.bindingCommand.Invoke(state, new Ide(n[0].Text), value);


                case "output":
                  
                    var outputPair = Evaluate(n[0], state) as DomainPair;
                    return Utilities.OutputCommand.Invoke(state, outputPair.Fst as Value);

                case "If":
                    // n[0] is the ParenExpr node, so n[0][0] is the condition Expr inside the
                    // brackets.
                    var condition = Evaluate(n[0][0], state) as DomainPair; //log eval
                    // The condition passes through checkBool before the Bool cast on the next line
                    // reads it.
                    var checkedCondition = Utilities.checkBool.Invoke(condition.Fst).Invoke(state) as DomainPair;
                    var b = checkedCondition.Fst as Bool;

                    // The grammar's optional Else gives an If node two or three children; a third
                    // child is the Else node, and without it donothing is applied to the state.
                    if (b.Value)
                        return Evaluate(n[1], state);
                    else if (n.Count == 3)
                        return Evaluate(n[2], state);
                    else
                        return Utilities.donothing.Invoke(state);

                case "Else":
                    return Evaluate(n[0], state);



                case "While":
                    // As with If, n[0] is the ParenExpr and its first child the condition, which
                    // is checked with checkBool.
                    var loopCondition = Evaluate(n[0][0], state) as DomainPair; //log eval
                    var checkedLoopCondition = Utilities.checkBool.Invoke(loopCondition.Fst).Invoke(state) as DomainPair;
                    var d = checkedLoopCondition.Fst as Bool;
                    Domain loopResult;
                    // Each true iteration runs the block and then re-enters this case with the
                    // block's result cast to State, so iterations become nested calls: three
                    // iterations nest three calls. The cast relies on the block's last command
                    // returning a State.
                    if (d.Value)
                    {

                        //block
                        var newState = Evaluate(n[1], state) as State;
                        //tick
                        loopResult = Evaluate(n, newState);
                    }
                    else
                    {
                        loopResult = Utilities.donothing.Invoke(state);
                    }
                    return loopResult;

                case "Block":
                    Domain blockResult = null;
                    // Like Program, every command sees the same incoming state and only the last
                    // result is kept.
                    for (int i = 0; i < n.Count; i++)
                    {
                        blockResult = Evaluate(n[i], state);
                    }
                    return blockResult;

                case "Expr":
                    switch (n[0].Label)
                    {
                        case "read":

                            return Utilities.ReadExpression.Invoke(state);

                        case "False":

                            return Utilities.result.Invoke(new Bool(false)).Invoke(state);
                        case "True":

                            return Utilities.result.Invoke(new Bool(true)).Invoke(state);
                        case "Integer":

                            return Utilities.result.Invoke(new Num(int.Parse(n.Text))).Invoke(state);

                        case "BinaryExpr":
                            //binary expr
                            var left = Evaluate(n[0][0], state);
                            // Operands sit at even indexes and operators at odd ones, so this
                            // folds left: for 1 + 2 + 3, left starts as 1, becomes 3 at k = 1 and
                            // 6 at k = 3.
                            for (int k = 1; k < n[0].Count; k += 2)
                            switch (n[0][k].Text)
                            {
                                case "+":
                                    var sumLeft = left as DomainPair;
                                    var sumRight = Evaluate(n[0][k + 1], state) as DomainPair;

                                    // Both sides must be Num; otherwise the whole expression
                                    // yields Error and later operands are not read.
                                    if (sumLeft.Fst is Num && sumRight.Fst is Num)
                                    {
                                        int sum = (sumLeft.Fst as Num).Value + (sumRight.Fst as Num).Value;
                                        left = Utilities.result.Invoke(new Num(sum)).Invoke(state);
                                        // This break leaves only the inner switch, so the for loop
                                        // moves on to the next operator.
                                        break;
                                    }

                                    return new Error(); // failed

                                // Two Bools or two Nums give a Bool, so 1 + 2 = 3 folds to true;
                                // mixed types give Error.
                                case "=":
                                    var equalLeft = left as DomainPair;
                                    var equalRight = Evaluate(n[0][k + 1], state) as DomainPair;

                                    if (equalLeft.Fst is Bool && equalRight.Fst is Bool)
                                    {
                                        bool equal = (equalLeft.Fst as Bool).Value == ((equalRight.Fst as Bool)).Value;
                                        left = Utilities.result.Invoke(new Bool(equal)).Invoke(state);
                                        break;
                                    }
                                    if (equalLeft.Fst is Num && equalRight.Fst is Num)
                                    {
                                        bool equal = (equalLeft.Fst as Num).Value == ((equalRight.Fst as Num)).Value;
                                        left = Utilities.result.Invoke(new Bool(equal)).Invoke(state);
                                        break;
                                    }

                                    return new Error(); // failed

                                default:
                                    throw new Exception("unsupported binary operation");
                            }
                            return left;
                        //prefix expr
                        case "PrefixExpr":
                            switch (n[0][0].Text)
                            {
                                case "not":
                                    var operandExpr = n[0][1];
                                    // A parenthesised operand is unwrapped to its inner Expr; any
                                    // other operand node is evaluated as it is.
                                    var operand = Evaluate(operandExpr.Label == "ParenExpr" ? operandExpr[0] : operandExpr, state) as DomainPair; //log eval
                                    var checkedOperand = Utilities.checkBool.Invoke(operand.Fst).Invoke(state) as DomainPair;

                                    var o = checkedOperand.Fst as Bool;
                                    return Utilities.result.Invoke(new Bool(!o.Value)).Invoke(state);
                                default:
                                    throw new Exception("unsupported unary operation");

                            }

                        case "Identifier":
                            //get variable from memory
                            return Utilities.IdentifierExpression.Invoke(state, new Ide(n.Text));

                    };
                    // Reached only when the Expr's child has none of the labels above, such as a
                    // ParenExpr, and ends in the Error at the bottom.
                    break;

                // These top-level leaf cases serve BinaryExpr and PrefixExpr operands, which
                // arrive without an Expr wrapper.
                case "Identifier":

                    return Utilities.IdentifierExpression.Invoke(state, new Ide(n.Text));


                case "False":

                    return Utilities.result.Invoke(new Bool(false)).Invoke(state);
                case "True":

                    return Utilities.result.Invoke (new Bool(true)).Invoke(state);


                case "Integer":
                    return Utilities.result.Invoke(new Num(Int32.Parse(n.Text))).Invoke(state);

                default:
                    throw new Exception("unsupported comman or exprecion");

            }
            return new Error();
        }

    }



}
