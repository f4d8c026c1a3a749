/*
 * Pairs a parameter name with its value.
 */
namespace ZalvaRa.DatabaseLayer.Gateways
{
    public class SQLParam
    {
        public SQLParam(string name, object value) {
            Name = name;
            Value = value;
        }

        public SQLParam() {}

        public string Name { get; set; }

        public object Value { get; set; }

        /// <summary>
        /// A Name of "id" and a Value of 5 give "id:5".
        /// </summary>
        public override string ToString() {
            return string.Format("{0}:{1}", Name, Value.ToString());
        }
    }
}
