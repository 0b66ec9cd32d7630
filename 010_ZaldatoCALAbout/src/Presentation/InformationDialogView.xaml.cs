using System.Windows.Controls;
using Microsoft.Practices.Composite.Presentation.Commands;
using System.Windows.Documents;
using System.IO;
using System.Windows;
using Zaldato.CAL.About.Application;

namespace Zaldato.CAL.About.Presentation
{
    /// <summary>
    /// Interaction logic for InformationDialogView.xaml
    /// </summary>
    public partial class InformationDialogView : UserControl
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="InformationDialogView"/> class.
        /// </summary>
        public InformationDialogView()
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>The model.</value>
        public InformationDialogPresentationModel Model
        {
            get
            {
                // Returns null when DataContext is not an InformationDialogPresentationModel.
                return DataContext as InformationDialogPresentationModel;
            }
            set
            {
                DataContext = value;
            }
        }

        #endregion

        #region Members

        /// <summary>
        /// Sets the text of this dialog box.
        /// </summary>
        /// <param name="text">Text to set.</param>
        public void SetText(string text)
        {
            // A fresh document on each call replaces earlier text rather than appending to it.
            FlowDocument flowDocument = new FlowDocument();
            TextRange textRange = null;
            // TextRange.Load reads from a stream, so the string is turned into UTF-8 bytes; a null
            // text throws here.
            using (MemoryStream memoryStream = new MemoryStream(new System.Text.UTF8Encoding().GetBytes(text)))
            {
                textRange = new TextRange(flowDocument.ContentStart, flowDocument.ContentEnd);
                // Load parses the bytes as RTF into the range spanning the empty document, so the
                // stream can be disposed afterwards.
                textRange.Load(memoryStream, DataFormats.Rtf);
            }
            // Assigned only after a successful load, so text that fails to parse leaves the
            // previous content shown.
            richTextBoxContent.Document = flowDocument;
        }

        #endregion
    }
}
