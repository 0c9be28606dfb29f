/*
 * Help shapes: documents with their system and subject codes, requests that select documents or
 * systems by help type and platform, form-URL requests, and records tying a form URL to document
 * codes. Only HelpDocumentModel.HelpType has a JSON converter attribute; every other member uses
 * the serializer's default handling.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using RalroZo.Utils;

namespace RalroZo.Models
{
    public class HelpDocumentModel
    {
        public int Code { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// StringEnumConverter makes Newtonsoft.Json write HelpType as its enum name and read it
        /// back from a name; being nullable, it may also be null.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public EnumManager.HelpType? HelpType { get; set; }
        public string HelpTypeName { get; set; }
        public long SystemCode { get; set; }
        public string SystemName { get; set; }
        public long SubjectCode { get; set; }
        public long CodeItem { get; set; }
        public bool Selected { get; set; }
        public string Link { get; set; }
        
    }

    public class HelpDocumentParamModel
    {
        /// <summary>
        /// No converter attribute here, unlike HelpDocumentModel.HelpType; this HelpType is
        /// nullable while PlatformType is not.
        /// </summary>
        public EnumManager.HelpType? HelpType { get; set; }
        public EnumManager.PlatformType PlatformType { get; set; }
        public List<long> CodeList { get; set; }
    }

    public class HelpSystemModel
    {
        public long Code { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// CodeItemList is a single string, not a list of codes.
        /// </summary>
        public string CodeItemList { get; set; }
    }

    public class HelpSystemParamModel
    {
        /// <summary>
        /// Non-nullable here, so an omitted HelpType reads as the enum's zero value.
        /// </summary>
        public EnumManager.HelpType HelpType { get; set; }
        public EnumManager.PlatformType PlatformType { get; set; }
    }

    public class FormUrlParamModel
    {
        public string FormUrl { get; set; }
        public EnumManager.PlatformType PlatformType { get; set; }
    }


    /// <summary>
    /// Carries a list of document codes for one FormUrl, whereas ValtelixHelpModel holds a single
    /// DocumentCode together with a DeviceCode.
    /// </summary>
    public class ValtelixHelpParamModel
    {
        public EnumManager.PlatformType PlatformType { get; set; }
        public string FormUrl { get; set; }
        public List<long> DocumentCodeList { get; set; }
    }

    public class ValtelixHelpModel
    {
        public string FormUrl { get; set; }
        public long DocumentCode { get; set; }
        public long DeviceCode { get; set; }
    }

    public class AndroidForm
    {
        public long Id { get; set; }
        public string FormUrl { get; set; }
        public string Title { get; set; }
    }
}
