using System;
using System.Collections;
using System.Collections.Specialized; // Namespace of class HybridDictionary
using ADELib;
using System.Diagnostics;

namespace Zaldato.SYCONnet.AddIn
{
    /// <summary>
    /// Name-keyed output windows; Add throws on a duplicate name and the table starts empty.
    /// </summary>
    public class OutputWindowsEx : ADELib.OutputWindows
    {
        HybridDictionary m_OutputWindows;
        ApplicationEx m_ApplicationEx; // Instance of IAdeApplication class

        /// <summary>
        /// Constructor for OutputWindows
        /// </summary>
        /// <param name="applicationEx">Parent Object</param>
        public OutputWindowsEx(ApplicationEx applicationEx)
        {
            m_ApplicationEx = applicationEx;
            m_OutputWindows = new HybridDictionary();
        }

        public void AddOutputWindow(string name, ADELib.OutputWindow outputWindow)
        {
            m_OutputWindows.Add(name, outputWindow);
        }

        /// <summary>
        /// This method returns an IEnumerator that iterates over the OutputWindow objects
        /// contained within the OutputWindowsEx object's container.
        /// </summary>
        /// <returns>An IEnumerator.</returns>
        public System.Collections.IEnumerator GetEnumerator()
        {
            return m_OutputWindows.GetEnumerator();
        }

        /// <summary>
        /// This method returns a specific OutputWindow container object by requesting this object via the object's index.
        /// </summary>
        /// <param name="Index">Either a string of the keyname, or a number starting at 1 for the index.</param>
        /// <returns>An OutputWindowContainerClass object.</returns>
        public ADELib.OutputWindow Item(object Index)
        {
            if (m_OutputWindows.Contains(Index))
            {
                OutputWindow window = (OutputWindow)m_OutputWindows[Index];
                // A name registered with a null window fails this assertion, then null is still
                // returned.
                Trace.Assert(window != null, String.Format("Object with the index {0} not exist",
                    Index.ToString()));             
                return window;
            }
            else
            {
                // Is index a number?
                if (Index is Int32)
                {
                    int index = (int)Index;
                    int i = 0;
                    // A 1-based position, e.g. 1 is the first window enumerated; out-of-range
                    // values return null.
                    if (this.m_OutputWindows.Count >= index)
                    {
                        foreach (object obj in m_OutputWindows)
                        {
                            i = i + 1;
                            if (index == i)
                            {
                                return ((DictionaryEntry)obj).Value as ADELib.OutputWindow;
                            }
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Counts the number of OutputWindow container objects contained within the OutputWindows container.
        /// </summary>
        /// <returns>number of outputWindows</returns>
        public int Count
        {
            get { return m_OutputWindows.Count; }
        }

        /// <summary>
        /// This method returns the parent object (IAdeApplication).
        /// </summary>
        public ADELib.Application Application
        {
            get { return this.m_ApplicationEx; }
        }

        /// <summary>
        /// This method returns the parent object (IAdeApplication).
        /// </summary>
        public ADELib.Application Parent
        {
            get { return this.m_ApplicationEx; }
        }
    }
}
