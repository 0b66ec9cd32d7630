/*
 * Holds the application-wide properties in a HybridDictionary and serves them by key or by 1-based
 * position. The constructor seeds the single entry, and each PropertyEx reaches the application
 * through this container.
 */
using System;
using System.Collections;
using System.Collections.Specialized;

namespace Zaldato.SYCONnet.AddIn
{
    public class PropertiesEx : ADELib.Properties
    {
        ApplicationEx m_Application;
        HybridDictionary m_Properties;

        public PropertiesEx(ApplicationEx parent)
        {
            m_Application = parent;
            m_Properties = new HybridDictionary();
            // Seeds key 1 with the value 1031. Because the key is the integer 1, Item(1) finds it
            // by key before the positional search is tried.
            PropertyEx localID = new PropertyEx(this);
            localID.Value = 1031;
            m_Properties.Add(1, localID);
        }

        public ADELib.Property Item(Object Index)
        {
            if (m_Properties.Contains(Index))
            {
                return (ADELib.Property)m_Properties[Index];
            }
            else
            {
                // Is index a number?
                if (Index is Int32)
                {
                    int index = (int)Index;
                    int i = 0;
                    // Positions run from 1 to Count. Zero, negative or too-large numbers fall
                    // through to null, e.g. Item(2) with one entry returns null.
                    if (this.m_Properties.Count >= index)
                    {
                        foreach (object obj in m_Properties)
                        {
                            i = i + 1;
                            if (index == i)
                            {
                                return ((DictionaryEntry)obj).Value as ADELib.Property;
                            }
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Parent Object
        /// </summary>
        public ADELib.Application Application
        {
            get { return this.m_Application; }
        }

        public object Parent
        {
            get
            {
                return this.m_Application;
            }
        }
    }
}
