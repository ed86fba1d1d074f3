using System;

namespace Zenvedex.nTier.VOps.Client.Database.Tools
{
    /// <summary>
    /// Class that will provide a simple mechanism for generating simple cuntion of SQL WHERE clauses.
    /// </summary>
    public class ColumnComparison
    {
        // ***************** Members *****************
        private String
            s_ColName;

        private Object
            o_Value;

        // This will default the equals for backwards compatibility.
        private Operator
            op = Operator.Equal;

        // ***************** Methods *****************

        public ColumnComparison(String colName, Object value, Operator o)
        {
            s_ColName = colName;
            o_Value = value;
            op = o;
        }

        /// <summary>
        /// Virtual so subclasses can supply a different column name.
        /// </summary>
        public virtual String ColumnName
        {
            get { return s_ColName; }
        }

        public Object Value
        {
            get { return o_Value; }
            set { o_Value = value; }
        }

        public Operator OperatorValue
        {
            get { return op; }
        }

        public String OperatorString
        {
            get { return op.ImplementationString; }
        }

        /// <summary>
        /// You may use this simple class to define a enum style class
        /// with an Int value and a string implementation.  After extending this
        /// class, it is highly recommended that the extending class implements
        /// static members of the base class.
        /// </summary>
        /// <remarks>
        /// This class was designed to encapsulate the implementation
        /// of a casting from operartor to SQLString when defining a WHERE clause.
        /// </remarks>
        public class Operator
        {
            #region Constants (Value and SQL)
            /// <summary>
            /// Equality compares only these numbers, so an operator with the same number equals one
            /// of these even if its SQL text differs.
            /// </summary>
            public const int
                iEqual = 1,
                iLike = 2,
                iNotEquals = 3,
                iLessThan = 4,
                iGreaterThan = 5,
                iLessThanOrEquals = 6,
                iGreaterThanOrEquals = 7;

            /// <summary>
            /// LIKE is a keyword, so it is padded with spaces to separate it from the column and
            /// value. The symbolic operators need no padding.
            /// </summary>
            public const String
                sEqual = "=",
                sLike = " LIKE ",
                sNotEquals = "<>",
                sLessThan = "<",
                sGreaterThan = ">",
                sLessThanOrEquals = "<=",
                sGreaterThanOrEquals = ">=";
            #endregion

            #region Static Operators
            public static Operator
                Equal = new Operator(iEqual, sEqual),
                Like = new Operator(iLike, sLike),
                NotEquals = new Operator(iNotEquals, sNotEquals),
                LessThan = new Operator(iLessThan, sLessThan),
                GreaterThan = new Operator(iGreaterThan, sGreaterThan),
                LessThanOrEquals = new Operator(iLessThanOrEquals, sLessThanOrEquals),
                GreaterThanOrEquals = new Operator(iGreaterThanOrEquals, sGreaterThanOrEquals);
            #endregion

            /// <summary>
            /// Protected so subclasses can define further operators. Use a number outside 1–7 to
            /// avoid matching these.
            /// </summary>
            protected Operator(int value, String impString)
            {
                OperatorValue = value;
                ImplementationString = impString;
            }

            public int OperatorValue { get; protected set; }
            public string ImplementationString { get; protected set; }

            public override Boolean Equals(Object o)
            {
                Operator
                    op = o as Operator;

                if (op == null)
                    return false;
                else
                    return (op.OperatorValue == this.OperatorValue);
            }

            /// <summary>
            /// A constant hash stays consistent with Equals, which ignores the SQL text.
            /// </summary>
            public override int GetHashCode()
            {
                return 0;
            }

        }
    }
}
