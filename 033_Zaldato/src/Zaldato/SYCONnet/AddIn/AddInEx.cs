using System;

namespace Zaldato.SYCONnet.AddIn
{
    /// <summary>
    /// ADD IN of one Object, which is loaded into the Application
    /// </summary>
    public class AddInEx : ADELib.AddIn
    {
        /// <summary>
        /// One loaded add-in; its name, ProgID and object stay null until AddAddIn runs.
        /// </summary>
        AddInsEx m_Parent; // Parent object
        ApplicationEx m_ApplicationEx; // IAdeApplication object
        // The desciptiv name of the object - provided by the AddInEx parent object (AddInsEx)
        private string m_Name;
        // The Programm Id of the object
        private string m_ProgId;
        // The Object
        private object m_AddIn;

        /// <summary>
        /// Constructor for an AddInEx Object-This is an ActiveX Object (AddInfIn)
        /// </summary>
        /// <param name="parent">Parent Object</param>
        /// <param name="applicationEx">Application Object</param>
        public AddInEx(AddInsEx parent, ApplicationEx applicationEx)
        {
            m_Parent = parent;
            m_ApplicationEx = applicationEx;
        }

        /// <summary>
        /// This routine is used only by the AddInsEx class - it helps the Parent
        /// to store some properties to their Childs - provided thats stored in the
        /// Parent object - AddInsEx
        /// </summary>
        /// <param name="name">Name(key) of this object stored in the Parent Container(HybridDictionary)</param>
        /// <param name="progId">Program Id of the object, also stored in the Parent Container</param>
        /// <param name="addIn">Object</param>
        public void AddAddIn(string name, string progId, object addIn)
        {
            // Save properties in this object.
            m_Name = name;
            // Stored for the ProgID property only; it is not used to create the object.
            m_ProgId = progId;
            // Object returns exactly this reference, which callers cast to IAdeAddIn or
            // AXADDINLib.CAddInfInClass.
            m_AddIn = addIn;
        }

        #region Accessors
        /// <summary>
        /// Program Id of the Object
        /// </summary>
        public string ProgID
        {
            get
            {
                return m_ProgId;
            }
        }

        /// <summary>
        /// Parent Application Object
        /// </summary>
        public ADELib.Application Application
        {
            get
            {
                return m_ApplicationEx;
            }
        }

        /// <summary>
        /// The Global Unique Identifier of the Object
        /// </summary>
        public string Guid
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// The Object 
        /// </summary>
        public object Object
        {
            get
            {
                return m_AddIn;
            }
        }

        /// <summary>
        /// Name of the Object
        /// </summary>
        public string Name
        {
            get
            {
                return m_Name;
            }
        }

        /// <summary>
        /// Parent Container Object (AddInsEx)
        /// </summary>
        public ADELib.AddIns Parent
        {
            get
            {
                return m_Parent;
            }
        }
        #endregion
    }
}
