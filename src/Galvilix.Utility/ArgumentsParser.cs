using System.Collections.Specialized;

namespace Galvilix.Utility
{
    public class ArgumentsParser
    {
        /// <summary>
        /// "--name value" gives name -> "value"; a "--flag" that no value follows gives flag -> true.
        /// The names stay in the order given.
        /// </summary>
        public static HybridDictionary Parse(string[] args)
        {
            HybridDictionary parsed = new HybridDictionary();
            for (int i = 0; i < args.Length; i++)
            {
                if (!args[i].StartsWith("--"))
                    continue;
                string name = args[i].Substring(2);
                if (i + 1 < args.Length && !args[i + 1].StartsWith("--"))
                    parsed[name] = args[++i];
                else
                    parsed[name] = true;
            }
            return parsed;
        }
    }
}
