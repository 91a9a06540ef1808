/*
 * Ordered list of WsColibriParameter objects built on CollectionBase, with lookups by
 * ParameterName done by linear scan. The string indexer returns null for an unknown name, and
 * Contains(string) relies on that. IndexOf(string) returns the first match, so a duplicate name
 * hides the later entries for every name-based member. Through IDataParameterCollection it can
 * serve as the column filter that UpdatePreparation checks by name.
 */
using System;
using System.Collections;
using System.Data;

namespace Selratia.Persistence.SqlServer.Legacy
{
    public class WsColibriParameterCollection : CollectionBase, System.Data.IDataParameterCollection
    {
        public object this[string parameterName] 
        {
            get 
            {
                int index = IndexOf(parameterName);

                if (index != -1) 
                {
                    return this.List[index];
                }
                else
                {
                    return null;
                }
            }
            set
            {
                int index = IndexOf(parameterName);
                // An unknown name gives index -1, which the list indexer rejects with an
                // exception.
                this.List[index] = value;
            }
        }

        public int Add(WsColibriParameter @value)
        {
            return List.Add(@value);
        }

        public int IndexOf(string parameterName)
        {
            for (int index = 0; index < List.Count; index ++) 
            {
                // The cast requires every element to be a WsColibriParameter. Any other object
                // stored through the IList interface makes the scan throw.
                WsColibriParameter thisParam = (WsColibriParameter)List[index];

                // String equality is ordinal and case-sensitive.
                if (thisParam.ParameterName == parameterName) 
                {
                    return index;
                }
            }

            return -1;		
        }

        public int IndexOf(WsColibriParameter @value)
        {
            return List.IndexOf(@value);
        }

        public void Insert(int index, WsColibriParameter @value)
        {
            List.Insert(index, @value);
        }

        public void Remove(WsColibriParameter @value)
        {
            List.Remove(@value);
        } 

        public void RemoveAt(string parameterName)
        {
            WsColibriParameter parameter = (WsColibriParameter)this[parameterName];
            // For an unknown name the lookup yields null, which CollectionBase rejects by throwing
            // ArgumentNullException.
            List.Remove(parameter);
        }

        public bool Contains(string parameterName)
        {
            return this[parameterName] != null;
        }

        public bool Contains(WsColibriParameter value)
        {
            // WsColibriParameter does not override Equals, so this matches by reference, not by
            // name.
            return List.Contains(value);
        } 
    }
}
