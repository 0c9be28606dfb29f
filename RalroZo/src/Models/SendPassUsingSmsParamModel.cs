/*
 * Wraps one int Value for an SMS password request; it defaults to 0.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Http;
using System.ComponentModel.DataAnnotations;
using Utils;

namespace RalroZo.Models
{
    public class SendPassUsingSmsParamModel
    {
        public int Value { get; set; }
    }
}
