/*
 * Adds a nullable IsActive flag to FilterComboParamModel; it stays null unless set.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Http;
using System.ComponentModel.DataAnnotations;
using Utils;

namespace RalroZo.Models
{
    public class UserActiveParamModel: FilterComboParamModel
    {
        public bool? IsActive { get; set; }
    }
}
