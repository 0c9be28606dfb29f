/*
 * Holds one document header and its line items. The header has scalar fields, nested DTOs for the
 * parties, stores, branch, center and POS session, and a Details list of SaleDocumentArtiklDto
 * rows. Each nested object and the list are created by initializers, so a new instance never has
 * them null and callers can set their members directly.
 */
using System;
using System.Data.SqlClient;
using Utils;
using System.Collections.Generic;

namespace RalroZo.Models
{
      public class AnDocument
     {
         /// <summary>
         /// Code and Id start at -1 rather than 0, so a check such as Code &lt;= 0 treats a new
         /// instance as having no key.
         /// </summary>
         public long Code { get; set; } = -1;
         public long Id { get; set; } = -1;
         /// <summary>
         /// CodeAtf is nullable, unlike Code and Id, so an unset value is null rather than -1.
         /// </summary>
         public long? CodeAtf { get; set; }
         public long Salmali { get; set; }
         public DocumentTypeDto SanadType { get; set; } = new DocumentTypeDto();
         public bool SaveTedadi { get; set; } = false;
         public CorrespondentDto Customer { get; set; } = new CorrespondentDto();
         public CorrespondentDto Customer2 { get; set; } = new CorrespondentDto();
         public CorrespondentDto Vaseteh { get; set; } = new CorrespondentDto();
         public string Summery { get; set; }
         public StoreDto Anbar { get; set; } = new StoreDto();
         public StoreDto AnbarMoghabel { get; set; } = new StoreDto();
         public Branch Branch { get; set; } = new Branch();
         public ShoppingCenterDto SlCenter { get; set; } = new ShoppingCenterDto();
         public PosSystemDto Possytem { get; set; } = new PosSystemDto();
         public string AddressTahvilFactor { get; set; }
         public string AddressTahvilKala { get; set; }
         public DateTime Date { get; set; }
         public DateTime? Regdate { get; set; }
         public DateTime? Editdate { get; set; }
         public string InsertTime { get; set; }
         public string CustomerDesc { get; set; }
         public string SeriFactor { get; set; }
         public string EtcTel { get; set; }
         public long WebUserCode { get; set; }
         public bool IsCertain { get; set; }
         public string DeviceName { get; set; }
         public long? SaleSystemCode { get; set; }
         public long? SaleSystemParentCode { get; set; }
         public string UserNameInsertDocument { get; set; }
         public long? StoreHandlingCode { get; set; }

         /// <summary>
         /// Starts as an empty list, so code can add rows or count them without a null check.
         /// </summary>
         public List<SaleDocumentArtiklDto> Details { get; set; } = new List<SaleDocumentArtiklDto>();
    }
}
