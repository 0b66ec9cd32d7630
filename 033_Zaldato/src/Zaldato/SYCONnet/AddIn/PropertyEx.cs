/*
 * Holds one untyped property value and reaches the application only through its parent
 * PropertiesEx, whose Application it forwards.
 */
namespace Zaldato.SYCONnet.AddIn
{
    public class PropertyEx : ADELib.Property
    {
        private PropertiesEx m_Parent;
        private object m_Value;

        public PropertyEx(PropertiesEx parent)
        {
            m_Parent = parent;
        }

        public ADELib.Application Application
        {
            // Throws if this was constructed with a null parent.
            get { return m_Parent.Application; }
        }

        public object Value
        {
            get { return this.m_Value; }
            set { this.m_Value = value; }
        }

        public ADELib.Properties Parent
        {
            get { return this.m_Parent; }
        }

    }
}
