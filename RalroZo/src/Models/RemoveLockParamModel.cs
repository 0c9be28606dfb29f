/*
 * Names a lock to remove by SystemName and CodeSanad. CodeSanad is a string here, whereas
 * LockDocumentParamModel's Code is a long.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Http;
using System.ComponentModel.DataAnnotations;
using Utils;

namespace RalroZo.Models
{
    public class RemoveLockParamModel
    {
        public string? SystemName { get; set; }
        public string? CodeSanad { get; set; }
    }
}
