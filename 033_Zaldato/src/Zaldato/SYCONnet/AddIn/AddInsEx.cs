using System;
using System.Collections;
using System.Collections.Specialized; // Namespace for the HybridDictionary
using ADELib;

namespace Zaldato.SYCONnet.AddIn
{
    /// <summary>
    /// This class creates a container for all IAdeAddIn Objects that are loaded into the application.
    /// </summary>
    public class AddInsEx : ADELib.AddIns
    {
        /// <summary>
        /// Holds exactly one add-in, created and registered in the constructor.
        /// </summary>
        ApplicationEx m_ApplicationEx; // The parent object (IAdeApplication) object
        HybridDictionary m_AddInsEx; // HybridDictionary that holds all the IAdeAddIn

        /// <summary>
        /// AddInEx Constructor - requires that it be called with an IAdeApplication object. 
        /// This is normaly is done in the IAdeApplication constructor with .AddAddIns()
        /// </summary>
        /// <param name="applicationEx">Parent Object to the AddInsEx object.</param>
        public AddInsEx(ApplicationEx applicationEx)
        {
            m_ApplicationEx = applicationEx;
            m_AddInsEx = new HybridDictionary();

            // Add all IAdeAddIn Objects to this Container - should only be called once
            AddInEx addInEx = new AddInEx(this, m_ApplicationEx);
            string name = "AddInfIn";
            string progId = "AxAddIn.AddInfIn.1";
            m_AddInsEx.Add(name, addInEx);
            // The COM instance comes from NetDeviceManager rather than being created from progId,
            // which is only stored.
            AXADDINLib.CAddInfInClass addInfIn = NetDeviceManager.AddInfInClass;
            addInEx.AddAddIn(name, progId, addInfIn);
        }

        /// <summary>
        /// Call all the ADD IN onConnection methods.
        /// </summary>
        public void ConnectAll()
        {
            object[] paramArray = new object[] { };
            foreach (System.Collections.DictionaryEntry entry in m_AddInsEx)
            {
                AddInEx addInEx = (AddInEx)entry.Value;
                IAdeAddIn iAdeAddIn = addInEx.Object as IAdeAddIn;
                // Unlike StartupAll, there is no type check here: an object that is not IAdeAddIn
                // gives a null reference exception.
                iAdeAddIn.OnConnection(m_ApplicationEx, AdeConnectMode.adeStartup, null, ref paramArray);
            }
        }

        /// <summary>
        /// Call all the ADD IN OnStartupComplete method
        /// </summary>
        public void StartupAll()
        {
            object[] paramArray = new object[] { };
            foreach(System.Collections.DictionaryEntry entry in m_AddInsEx)
            {
                AddInEx addInEx = (AddInEx)entry.Value;
                // Objects that are not IAdeAddIn are skipped rather than failing.
                if (addInEx.Object is IAdeAddIn)
                {
                    (addInEx.Object as IAdeAddIn).OnStartupComplete(ref paramArray);
                }
            }
        }

        /// <summary>
        /// Call all the ADD IN OnBeginShutdown methods.
        /// </summary>
        public void BeginShutdownAll()
        {
            object[] paramArray = new object[] { };
            foreach (System.Collections.DictionaryEntry entry in m_AddInsEx)
            {
                // Null-checked at every level so shutdown proceeds for whatever add-ins can be
                // reached.
                AddInEx addInEx = entry.Value as AddInEx;
                if (addInEx != null)
                {
                    if (addInEx.Object != null)
                    {
                        IAdeAddIn iAdeAddIn = addInEx.Object as IAdeAddIn;
                        if (iAdeAddIn != null)
                        {
                            iAdeAddIn.OnBeginShutdown(ref paramArray);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Call all the ADD IN OnDisconnection method
        /// </summary>
        public void DisconnectAll()
        {
            object[] paramArray = new object[] { };
            foreach (System.Collections.DictionaryEntry entry in m_AddInsEx)
            {
                // Like ConnectAll, this assumes every object is a IAdeAddIn and throws otherwise.
                AddInEx addInEx = (AddInEx)entry.Value;
                (addInEx.Object as IAdeAddIn).OnDisconnection(AdeDisconnectMode.adeShutdown, ref paramArray);
            }
        }

        /// <summary>
        /// This returns an IEnumerator that iterates over the IAdeAddIn objects
        /// contained within the AddInsEx object's container.
        /// </summary>
        /// <returns>An IEnumerator.</returns>
        public System.Collections.IEnumerator GetEnumerator()
        {
            return m_AddInsEx.Values.GetEnumerator();
        }

        /// <summary>
        /// Gets a specific IAdeAddIn object by requesting it via the objects index.
        /// </summary>
        /// <param name="Index">Either a string of the keyname, or a number starting from 1 for the index.</param>
        /// <returns>An IAdeAddIn object.</returns>
        public ADELib.AddIn Item(object Index)
        {
            // Same lookup rule as the other collections: a key first, otherwise a 1-based Int32
            // position.
            if (m_AddInsEx.Contains(Index))
            {
                return (ADELib.AddIn)m_AddInsEx[Index];
            }
            else
            {
                // Is index a number?
                if (Index is Int32)
                {
                    int index = (int)Index;
                    int i = 0;
                    // Positions outside 1..Count return null, e.g. 0 or 2 with the single add-in.
                    if (this.m_AddInsEx.Count >= index)
                    {
                        foreach (object obj in m_AddInsEx)
                        {
                            i = i + 1;
                            if (index == i)
                            {
                                return ((DictionaryEntry)obj).Value as ADELib.AddIn;
                            }
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Counts the number of IAdeAddIn objects contained within the AddInsEx container.
        /// </summary>
        /// <returns>number of AddIns</returns>
        public int Count
        {
            get { return m_AddInsEx.Count; }
        }

        /// <summary>
        /// Parent Object
        /// </summary>
        public ADELib.Application Application
        {
            get { return m_ApplicationEx; }
        }

        /// <summary>
        /// Returns the Parent object, same as the Application.
        /// </summary>
        public ADELib.Application Parent
        {
            get { return m_ApplicationEx; }
        }
    }
}
