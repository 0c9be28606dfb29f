/*
 * Header data for a document that owns a list of TrsDocumentArtiklDto lines. Code and CodeAtfSanad
 * start at -1, and every reference property, including the detail list, is pre-created so callers
 * can fill them without null checks.
 */
using System;
using System.Collections.Generic;

namespace RalroZo.Models
{
    public class TrsDocument
    {
        public long Code { get; set; } = -1;
        public long CodeAtfSanad { get; set; } = -1;

        public long Salmali { get; set; }

        public DateTime? DocDate { get; set; }
        public DateTime? RegDate { get; set; }
        public bool Confirm { get; set; }
        public string Summery { get; set; }

        public long SanadType { get; set; }

        public HsDocument HsDocument { get; set; } = new HsDocument();

        public User UserInfo { get; set; } = new User();

        public Branch BranchInfo { get; set; } = new Branch();

        /// <summary>
        /// The list starts empty. Each line's own TrsDocument property is a separate new instance,
        /// not a link back to this object.
        /// </summary>
        public List<TrsDocumentArtiklDto> TrsDetail { get; set; } =
            new List<TrsDocumentArtiklDto>();
    }
}
