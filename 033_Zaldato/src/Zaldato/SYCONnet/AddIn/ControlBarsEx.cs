using System;
using System.Collections;
using System.Collections.Specialized; // Namespace of class HybridDictionary
using ADELib;

namespace Zaldato.SYCONnet.AddIn
{
    /// <summary>
    /// Name-keyed collection of control bars; the names must be unique, because Add throws on a
    /// duplicate.
    /// </summary>
    public class ControlBarsEx : ADELib.ControlBars
    {
        HybridDictionary m_ControlBars;
        ApplicationEx m_ApplicationEx; // Instance of IAdeApplication class

        /// <summary>
        /// Constructor for ControlBars
        /// </summary>
        /// <param name="applicationEx">Parent Object</param>
        public ControlBarsEx(ApplicationEx applicationEx)
        {
            m_ControlBars = new HybridDictionary();
            m_ApplicationEx = applicationEx;

        }

        /// <summary>
        /// Add a ControlBar to the Control Bar Container
        /// </summary>
        /// <param name="name">Key of the ControlBar</param>
        /// <param name="activeXControl">Value of the ControlBar</param>
        public void AddControlBar(String name, object activeXControl)
        {
            m_ControlBars.Add(name, new ControlBarEx(m_ApplicationEx, this, activeXControl));
        }

        /// <summary>
        /// Returns a ControlBar, defined by an Index
        /// </summary>
        /// <param name="Index">For Index use a string with the Key Name, or the Number of the ControlBar starting with 1.</param>
        /// <returns>ControlBarEx</returns>
        public ADELib.ControlBar Item(Object Index)
        {
            // A string looks up by name; an Int32 that is not itself a key is taken as a 1-based
            // position, e.g. 2 returns the second bar enumerated.
            if (m_ControlBars.Contains(Index))
            {
                return (ADELib.ControlBar)m_ControlBars[Index];
            }
            else
            {
                // Is index a number?
                if (Index is Int32)
                {
                    int index = (int)Index;
                    int i = 0;
                    // Zero, negative or too large positions fall through to null; order follows
                    // dictionary enumeration, not necessarily insertion.
                    if (this.m_ControlBars.Count >= index)
                    {
                        foreach (object obj in m_ControlBars)
                        {
                            i = i + 1;
                            if (index == i)
                            {
                                return ((DictionaryEntry)obj).Value as ADELib.ControlBar;
                            }
                        }
                    }
                }
                return null;
            }
        }

        #region Acessors
        /// <summary>
        /// Parent Object.
        /// </summary>
        public ADELib.Application Application
        {
            get { return this.m_ApplicationEx; }
        }

        /// <summary>
        /// Returns the Parent object of the parent ControlBars
        /// </summary>
        public ADELib.Application Parent
        {
            get { return this.m_ApplicationEx; }
        }
        #endregion
    }
}
