/*
 * Defines the language as Jigsaw parsing rules, and the rules wrapped in Node produce the labelled
 * tree nodes that the evaluators switch on. Expressions are a flat chain of operands and operators
 * over prefix and leaf expressions. Commands cover while, assignment, output and if; each is
 * followed by Eos both in a program and inside a begin…end block.
 */
using Diggins.Jigsaw;

namespace Parser
{
    public class Grammar : SharedGrammar
    {
        /// <summary>
        /// Static fields initialise in textual order, so rules declared further down are reached
        /// through Recursive, whose lambda reads them later.
        /// </summary>
        public static Rule RecExpr      = Recursive(() => Expr);
        public static Rule RecCom       = Recursive(() => Com);

        public static Rule True         = Node(MatchString("true"));
        public static Rule False        = Node(MatchString("false"));
        public static Rule read         = Node(MatchString("read"));

        public static Rule Integer      = Node(SharedGrammar.Integer);
        public static Rule Identifier   = Node(SharedGrammar.Identifier);
        

        public static Rule prefixOp     = Node(MatchString("not"));
        public static Rule binaryOp     = Node(SharedGrammar.MatchStringSet("= +"));

        public static Rule PrefixExpr   = Node(prefixOp + Recursive(() => PrefixOrLeafExpr));
        public static Rule ParenExpr    = Node(CharToken('(') + WS + RecExpr + WS + CharToken(')'));

        /// <summary>
        /// Ordered choice tries true, false and read before Identifier.
        /// </summary>
        public static Rule LeafExpr     = ParenExpr | Integer | True | False | read | Identifier;

        /// <summary>
        /// These two rules are not wrapped in Node and add no tree level, so an Expr's child is the
        /// PrefixExpr or leaf node itself.
        /// </summary>
        public static Rule PrefixOrLeafExpr = PrefixExpr | LeafExpr;
        public static Rule UnaryExpr = PrefixOrLeafExpr;
        

        /// <summary>
        /// Children alternate operand, operator, operand, which puts operators at odd indexes.
        /// </summary>
        public static Rule BinaryExpr   = Node(UnaryExpr + WS + OneOrMore(binaryOp + WS + UnaryExpr + WS));

        /// <summary>
        /// BinaryExpr is tried first but needs at least one operator; a lone operand falls to the
        /// later alternatives.
        /// </summary>
        public static Rule Expr = Node(BinaryExpr | read | False | True | Integer | UnaryExpr | Identifier);
        public static Rule Block = Node(MatchString("begin") + WS + ZeroOrMore(RecCom + Eos) + WS + MatchString("end"));

        public static Rule Eq = MatchString(":=");
        public static Rule VarDecl = Node(Identifier + WS + Eq + WS + Expr);

        public static Rule output = Node(MatchString("output") + WS + Expr);

        public static Rule Else = Node(MatchString("else") + WS + Block);


        /// <summary>
        /// The optional Else gives an If node either two or three children.
        /// </summary>
        public static Rule If = Node(MatchString("if") + WS + ParenExpr + WS + MatchString("then") + WS + Block + WS + Opt(Else));
        public static Rule While = Node(SharedGrammar.Keyword("while") + WS + ParenExpr + WS + Block);

        //Commands
        public static Rule Com = While | VarDecl | output | If;

        public static Rule Program = Node(ZeroOrMore(Com + Eos));


        static Grammar()
        {
            // Names each rule after its field, which gives the labels the evaluators match.
            InitGrammar(typeof(Grammar));


        }

    }
}
