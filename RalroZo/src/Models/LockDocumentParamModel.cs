/*
 * Identifies a document to lock by a SystemName string and a long Code, which defaults to 0.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Http;
using System.ComponentModel.DataAnnotations;
using Utils;

namespace RalroZo.Models
{
    public class LockDocumentParamModel
    {
        public string? SystemName { get; set; }
        public long Code { get; set; }
    }
}
