/*
 * Groups one document's header, its article rows and its attachment records into a single object.
 */
using System.Collections.Generic;

namespace RalroZo.Models
{
    public class AccDocumentViewModel
    {
        public DocumentHeaderViewModel Header { get; set; }
        public List<ArticleViewModel> Articles { get; set; }
        public List<GnAttch> Attachments { get; set; }

    }
}
