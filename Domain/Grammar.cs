/*
 * Declares the parsing rules of a small language of assignment, output, if and while commands over
 * integer, boolean, read and identifier expressions. Rules wrapped in Node produce tree nodes
 * labelled with the names Evaluator switches on, and Recursive lets a rule refer to Expr or Com
 * before they are assigned.
 */
using Diggins.Jigsaw;
using System;

namespace Domain
{
  public class Grammar :SharedGrammar
    {

        public static Rule 
            RecExpr=Recursive(() => Expr), RecCom=Recursive(()=>Com),
            True = Node(MatchString("true")),
            False = Node(MatchString("false")),
            read = Node(MatchString("read")),
            Integer = Node(SharedGrammar.Integer),
            Identifier = Node(SharedGrammar.Identifier),
            prefixOp = Node(MatchString("not")),
            binaryOp = Node(MatchStringSet("= +")),
            PrefixExpr = Node(prefixOp + Recursive(() => PrefixOrLeafExpr)),
            ParenExpr = Node(CharToken('(') + WS + RecExpr + WS + CharToken(')')),
            LeafExpr = ParenExpr | Integer | True | False | read | Identifier,
            PrefixOrLeafExpr = PrefixExpr | LeafExpr,
            UnaryExpr = PrefixOrLeafExpr,
            BinaryExpr = Node(UnaryExpr + WS + OneOrMore(binaryOp + WS + UnaryExpr + WS)),
            Expr=Node(BinaryExpr|read|False|True|Integer|UnaryExpr|Identifier),
            Block=Node(MatchString("begin") + WS + ZeroOrMore(RecCom+Eos)+WS + MatchString("end")),
            Eq=MatchString(":="),
            VarDecl = Node(Identifier+WS+Eq+ WS +Expr),
            output = Node(MatchString("output")+WS+Expr),
            Else=Node(MatchString("else")+WS+Block),
            If = Node(MatchString("if")+WS+ParenExpr + WS +MatchString("then")+WS+ Block+WS+Opt(Else)),
            While=Node(SharedGrammar.Keyword("while") + WS+ParenExpr+WS+Block),
            Com=While | VarDecl|output |If, 
            Program = Node(ZeroOrMore(Com+Eos));


        /// <summary>
        /// Runs InitGrammar once, before any rule is first used from outside the class.
        /// </summary>
        static Grammar()
        {
            InitGrammar(typeof(Grammar));
        }

         public Grammar()
        {
        }
    }
}
