/*
 * Holds string parameters by name in a dictionary. Add throws on a duplicate name, and the indexer
 * throws on a missing one, as Dictionary does.
 */
using System.Collections.Generic;

namespace Dranefen.PluginsInterface
{
    public class GenericParameters
    {
        private Dictionary<string, string> Parameters = new Dictionary<string, string>();

        public GenericParameters()
        {

        }


        public void Add(string name, string value)
        {
            Parameters.Add(name, value);
        }

        public string this[string name]
        {
            get
            {
                return Parameters[name];
            }
        }
    }
}
