/*
 * Interprets a parsed program tree directly, returning a pair whose Key is the computed Value and
 * whose Value is the State. One State object is changed in place: declarations write to Memory and
 * output appends to Output. The same instance is handed to every recursive call and returned, so
 * sequencing needs no state threading. Type mismatches, unknown variables and empty input return a
 * pair of two nulls instead of throwing, while unknown labels and operators throw. Variables are
 * found by comparing each stored key's text with the identifier's text.
 */
using Diggins.Jigsaw;
using Domains;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Parser
{
    class Evaluator2
    {

        /// <summary>
        /// Expression cases put their result in Key; command cases return a null Key with the same
        /// state.
        /// </summary>
        public KeyValuePair<Value, State> Evaluate(Node n, State state)
        {
            switch (n.Label)
            {
                case "Program":
                    // A default KeyValuePair has both halves null, which is what an empty program
                    // returns.
                    KeyValuePair<Value, State> result1 = new KeyValuePair<Value, State>();
                    for (int i = 0; i < n.Count; i++)
                    {
                        result1 = Evaluate(n[i], state);
                    }
                    return result1;

                case "VarDecl":
                    var text_var = n[0].Text;
                    var expr_var = Evaluate(n[1], state);
                    // Memory is searched by name text, and a match reuses the stored key object
                    // with the indexer so the entry is overwritten. Because entries are added only
                    // when no match exists, a name has at most one entry and Single cannot see
                    // two.
                    if (state.Memory.Value.Count(elem => elem.Key.Value == text_var) != 0)
                    {
                        var temporaryKey_var = state.Memory.Value.Single(elem => elem.Key.Value == text_var).Key;
                        // Only the expression's Key is stored, so a failed expression stores null
                        // under the name.
                        state.Memory.Value[temporaryKey_var] = expr_var.Key;
                    }
                    else
                    {
                        var temporaryKey_var = new Ide(text_var);
                        state.Memory.Value.Add(temporaryKey_var, expr_var.Key);

                    }
                    return new KeyValuePair<Value, State>(null, state);


                case "output":
                    var temp1 = Evaluate(n[0], state);
                    // Appends only the Key, so a failed expression appends null.
                    state.Output.Value.Add(temp1.Key);

                    return new KeyValuePair<Value, State>(null, state);

                case "If":
                    var prefixExpr = n[0];
                    // n[0] is the ParenExpr, so its first child is the condition; the result is
                    // cast straight to Bool with no checking step.
                    var result3 = Evaluate(prefixExpr[0], state); //log eval
                    var b = result3.Key as Bool;

                    if (b.Value)
                        return Evaluate(n[1], state);
                    else if (n.Count == 3)
                        return Evaluate(n[2], state);
                    else
                        return result3;

                case "Else":
                    return Evaluate(n[0], state);



                case "While":
                    var prefixExpr2 = n[0];
                    var result4 = Evaluate(prefixExpr2[0], state); //log eval
                    var c = result4.Key as Bool;
                    // Each true iteration runs the block and re-evaluates this same node on the
                    // same changed state, so iterations nest as calls. The value finally returned
                    // is the pair from the condition that came out false.
                    if (c.Value)
                    {

                        //block
                        result4 = Evaluate(n[1], state);
                        //tick
                        result4 = Evaluate(n, state);
                    }

                    return result4;

                case "Block":
                    var result2 = new KeyValuePair<Value, State>();
                    for (int i = 0; i < n.Count; i++)
                    {
                        result2 = Evaluate(n[i], state);
                    }
                    return result2;

                case "Expr":
                    switch (n[0].Label)
                    {
                        case "read":
                            // Empty input is a failure giving the two-null pair; otherwise the
                            // input's head becomes the value.
                            if(state.Input.Value.Count==0)
                                return new KeyValuePair<Value, State>(null,null);
                            return new KeyValuePair<Value, State>(Input.head( state.Input), state);

                        case "False":
                            return new KeyValuePair<Value, State>(new Bool(false), state);
                        case "True":
                            return new KeyValuePair<Value, State>(new Bool(true), state);

                        case "Integer":
                            // Int32.Parse throws for digits outside the int range.
                            return new KeyValuePair<Value, State>(new Num(Int32.Parse(n[0].Text)), state);

                        // Only the operator at index 1 and the operands at indexes 0 and 2 are
                        // read.
                        case "BinaryExpr":
                            //binary expr
                            switch (n[0][1].Text)
                            {
                                case "+":
                                    var num1 = Evaluate(n[0][0], state);

                                    // The left operand is checked before the right is evaluated,
                                    // so true + 1 fails without evaluating the right side.
                                    if (num1.Key is Num == false)
                                        return new KeyValuePair<Value, State>(null, null);
                                    var temp3 = num1.Key as Num;
                                    var num2 = Evaluate(n[0][2], state);
                                    if (num2.Key is Num == false)
                                        return new KeyValuePair<Value, State>(null, null);
                                    var temp2 = num2.Key as Num;
                                    return new KeyValuePair<Value, State>(new Num(temp3.Value + temp2.Value), state);



                                case "=":
                                    var exprs1 = Evaluate(n[0][0], state);
                                    // Both sides are evaluated before their types decide the case:
                                    // 2 = 2 gives true, true = false gives false, 1 = true gives
                                    // the two-null pair.
                                    var exprs2 = Evaluate(n[0][2], state);
                                    if (exprs1.Key is Bool && exprs2.Key is Bool)
                                    {
                                        bool res1 = (exprs1.Key as Bool).Value == ((exprs2.Key as Bool)).Value;
                                        return new KeyValuePair<Value, State>(new Bool(res1), state);
                                    }

                                    if (exprs1.Key is Num && exprs2.Key is Num)
                                    {
                                        bool res1 = (exprs1.Key as Num).Value == ((exprs2.Key as Num)).Value;
                                        return new KeyValuePair<Value, State>(new Bool(res1), state);
                                    }

                                    return new KeyValuePair<Value, State>(null, null); // failed

                                default:
                                    throw new Exception("unsupported binary operation");
                            }
                        //prefix expr
                        case "PrefixExpr":
                            switch (n[0][0].Text)
                            {
                                case "not":
                                    var prefixExpr3 = n[0][1];
                                    // The operand's first child is evaluated, which for a
                                    // parenthesised operand is the inner Expr.
                                    var result = Evaluate(prefixExpr3[0], state); //log eval
                                    if (result.Key is Bool == false)
                                        return new KeyValuePair<Value, State>(null, null);

                                    var o = result.Key as Bool;
                                    return new KeyValuePair<Value, State>(new Bool(!o.Value), state);
                                default:
                                    throw new Exception("unsupported unary operation");

                            }

                        case "Identifier":
                            //get variable from memory

                            var text = n.Text;
                            Value value1;
                            // An unknown name is reported as the two-null pair, not thrown.
                            if (state.Memory.Value.Count(elem => elem.Key.Value == text) != 0)
                            {
                                var temporaryKey = state.Memory.Value.Single(elem => elem.Key.Value == text).Key;
                                value1 = state.Memory.Value[temporaryKey];
                                return new KeyValuePair<Value, State>(value1, state);
                            }
                            else return new KeyValuePair<Value, State>(null, null);
                    };
                    // Reached only when the Expr's child has none of the labels above, ending in
                    // the two-null pair at the bottom.
                    break;

                // These top-level leaf cases serve BinaryExpr operands, which arrive without an
                // Expr wrapper.
                case "Identifier":

                    var text2 = n.Text;
                    Value value2;
                    if (state.Memory.Value.Count(elem => elem.Key.Value == text2) != 0)
                    {
                        var temporaryKey = state.Memory.Value.Single(elem => elem.Key.Value == text2).Key;
                        value2 = state.Memory.Value[temporaryKey];
                        return new KeyValuePair<Value, State>(value2, state);

                    }
                    else return new KeyValuePair<Value, State>(null, null);


                case "False":

                    return new KeyValuePair<Value, State>(new Bool(false), state);
                case "True":

                    return new KeyValuePair<Value, State>(new Bool(true), state);


                case "Integer":
                    return new KeyValuePair<Value, State>(new Num(Int32.Parse(n.Text)), state);

                default:
                    throw new Exception("unsupported comman or exprecion");

            }
            return new KeyValuePair<Value, State>(null, null);
        }

    }



}
