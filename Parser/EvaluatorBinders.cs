using Diggins.Jigsaw;
using Domains;
using Lambda;
using System;
using System.Linq;

namespace Parser
{
    class Evaluator3
    {

        public Domain Evaluate(Node n, State state)
        {
            switch (n.Label)
            {
                case "Program":
                    Domain result1 = null;
                    for (int i = 0; i < n.Count; i++)
                    {
                        result1 = Evaluate(n[i], state);
                    }
                    return result1;

                case "VarDecl":
                    
                    var expr_var = (Evaluate(n[1], state) as DomainPair).Fst as Value;
                    return Utilities.bindingCommand.Invoke(state, new Ide(n[0].Text), expr_var);


                case "output":
                  
                    var temp1 = Evaluate(n[0], state) as DomainPair;
                    return Utilities.OutputCommand.Invoke(state, temp1.Fst as Value);

                case "If":
                    var prefixExpr = n[0];
                    var result2 = Evaluate(prefixExpr[0], state) as DomainPair; //log eval
                    var result3 = Utilities.checkBool.Invoke(result2.Fst).Invoke(state) as DomainPair;
                    var b = result3.Fst as Bool;

                    if (b.Value)
                        return Evaluate(n[1], state);
                    else if (n.Count == 3)
                        return Evaluate(n[2], state);
                    else
                        return Utilities.donothing.Invoke(state);

                case "Else":
                    return Evaluate(n[0], state);



                case "While":
                    var prefixExpr2 = n[0];
                    var result4 = Evaluate(prefixExpr2[0], state) as DomainPair; //log eval
                    var result5 = Utilities.checkBool.Invoke(result4.Fst).Invoke(state) as DomainPair;
                    var d = result5.Fst as Bool;
                    Domain loopResult;
                    if (d.Value)
                    {

                        //block
                        var stateNEW= Evaluate(n[1], state) as State;
                        //tick
                        loopResult = Evaluate(n, stateNEW);
                    }
                    else
                    {
                        loopResult = Utilities.donothing.Invoke(state);
                    }
                    return loopResult;

                case "Block":
                    Domain result6 = null ;
                    for (int i = 0; i < n.Count; i++)
                    {
                        result6 = Evaluate(n[i], state);
                    }
                    return result6;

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
                            for (int k = 1; k < n[0].Count; k += 2)
                            switch (n[0][k].Text)
                            {
                                case "+":
                                    var exprs1 = left as DomainPair;
                                    var exprs2 = Evaluate(n[0][k + 1], state) as DomainPair;

                                    if (exprs1.Fst is Num && exprs2.Fst is Num)
                                    {
                                        int sum = (exprs1.Fst as Num).Value + (exprs2.Fst as Num).Value;
                                        left = Utilities.result.Invoke(new Num(sum)).Invoke(state);
                                        break;
                                    }

                                    return new Error(); // failed

                                case "=":
                                    var exprs3 = left as DomainPair;
                                    var exprs4 = Evaluate(n[0][k + 1], state) as DomainPair;

                                    if (exprs3.Fst is Bool && exprs4.Fst is Bool)
                                    {
                                        bool res1 = (exprs3.Fst as Bool).Value == ((exprs4.Fst as Bool)).Value;
                                        left = Utilities.result.Invoke(new Bool(res1)).Invoke(state);
                                        break;
                                    }
                                    if (exprs3.Fst is Num && exprs4.Fst is Num)
                                    {
                                        bool res1 = (exprs3.Fst as Num).Value == ((exprs4.Fst as Num)).Value;
                                        left = Utilities.result.Invoke(new Bool(res1)).Invoke(state);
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
                                    var prefixExpr3 = n[0][1];
                                    var result = Evaluate(prefixExpr3.Label == "ParenExpr" ? prefixExpr3[0] : prefixExpr3, state) as DomainPair; //log eval
                                    var result7 = Utilities.checkBool.Invoke(result.Fst).Invoke(state) as DomainPair;

                                    var o = result7.Fst as Bool;
                                    return Utilities.result.Invoke(new Bool(!o.Value)).Invoke(state);
                                default:
                                    throw new Exception("unsupported unary operation");

                            }

                        case "Identifier":
                            //get variable from memory
                            return Utilities.IdentifierExpression.Invoke(state, new Ide(n.Text));

                    };
                    break;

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
