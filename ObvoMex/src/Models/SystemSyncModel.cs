/*
 * Defines nested record classes for forms, menus, functions, events, controls and class schemas.
 * It also defines one container, SystemImporterModel, which gathers these records into
 * string-keyed dictionaries and lists. The records hold only auto-properties. Their
 * DataAnnotations attributes give required flags, maximum lengths and SQL column types, so
 * validation and any mapping layer read their limits from here. Several records extend others to
 * add a few fields, such as CustomFormModel over FormModel and ScriptModel over FunctionSqlModel.
 * The only logic is ExtendedProperties, which parses the semicolon-separated key=value text of
 * FormObjectModel.ExtProps into strings, lists, booleans and integers on every property read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using Utils;

namespace ObvoMex.Models;

/// <summary>
/// Has no members of its own. Every model is nested inside it, so outside code names them as
/// SystemSyncModel.FormModel and so on.
/// </summary>
public class SystemSyncModel
{
    #region SystemSync

    /// <summary>
    /// Holds one whole import batch in memory: twelve string-keyed dictionaries and five lists, all
    /// public fields created empty by their initializers. Because they are fields, code can replace
    /// a whole collection. A dictionary keeps at most one record per key: Add with an existing key
    /// throws, while the indexer replaces the earlier record.
    /// </summary>
    public class SystemImporterModel
    {
        /// <summary>
        /// The key is whatever string the filling code chooses. Nothing in this class checks that
        /// it matches the record's own Id.
        /// </summary>
        public Dictionary<string, FormModel> FormIds = new();

        public Dictionary<string, SystemMenuModel> MenuIds = new();

        public Dictionary<string, FunctionModel> FuncIds = new();

        public Dictionary<string, ObjectMapperModel> Mappers = new();

        public Dictionary<string, EventModel> Events = new();

        public Dictionary<string, FormObjectModel> Objects = new();

        public Dictionary<string, EntityControlModel> EntityCs = new();

        public Dictionary<string, EntitySaveEventModel> SaveEvents = new();

        public Dictionary<string, FormControlMapperModel> CtrlMappers = new();

        public Dictionary<string, FrameWorkModel> FrameWorks = new();

        public Dictionary<string, FunctionParamModel> FuncParams = new();

        public Dictionary<string, FormLevelPropModel> LevelProps = new();

        /// <summary>
        /// Unlike the dictionaries above, these lists accept duplicates and keep insertion order,
        /// so nothing here stops the same class name from appearing twice.
        /// </summary>
        public List<ObjClassModel> ObjClasses = new();

        public List<ObjClassDetailModel> ObjClassDetails = new();

        public List<ObjClassRelationModel> ObjClassRelations = new();

        /// <summary>
        /// Both script lists hold ScriptModel. FunctionTypesSql therefore carries full script rows
        /// with Type and __Rc, not FunctionTypeSqlModel code and name pairs.
        /// </summary>
        public List<ScriptModel> FunctionsSql = new();

        public List<ScriptModel> FunctionTypesSql = new();
    }


    /// <summary>
    /// Code and the nullable ParentCode are both int, so a ParentCode can carry another row's Code
    /// or no value at all. SystemId is a plain int that defaults to 0.
    /// </summary>
    public class FrameWorkModel
    {
        public int Code
        {
            get; set;
        }

        public int SystemId
        {
            get; set;
        }
        public int? ParentCode
        {
            get; set;
        }

        /// <summary>
        /// DataAnnotations validation reports a null, empty or over-300-character Name as invalid.
        /// A schema built from these attributes takes the same 300 as the column size.
        /// </summary>
        [Required]
        [MaxLength(300)]
        public string Name
        {
            get; set;
        }

        [MaxLength(900)]
        public string ParentDesc
        {
            get; set;
        }

        [MaxLength(255)]
        public string Tozihat
        {
            get; set;
        }

    }


    /// <summary>
    /// FnName is the required name of up to 200 characters, and SourceCode is an ntext column with
    /// no length limit. FrameWork is an int, the same type as FrameWorkModel.Code. SaveLog is a
    /// plain bool and is false unless set.
    /// </summary>
    public class FunctionModel
    {
        public int Code
        {
            get; set;
        }

        public int FrameWork
        {
            get; set;
        }

        [Required]
        [MaxLength(200)]
        public string FnName
        {
            get; set;
        }

        [MaxLength(300)]
        public string Name
        {
            get; set;
        }

        [Column(TypeName = "ntext")]
        public string SourceCode
        {
            get; set;
        }

        [MaxLength(300)]
        public string ResultType
        {
            get; set;
        }

        [MaxLength(255)]
        public string? Remark
        {
            get; set;
        }

        public bool SaveLog
        {
            get; set;
        }
    }

    /// <summary>
    /// CodeFunc is an int, the same type as FunctionModel.Code. RNo is a byte, so it holds only 0
    /// to 255.
    /// </summary>
    public class FunctionParamModel
    {
        public int CodeFunc
        {
            get; set;
        }

        /// <summary>
        /// Column(TypeName = varchar) stores the text as non-Unicode, unlike the strings in this
        /// file that carry no Column attribute.
        /// </summary>
        [Required]
        [MaxLength(200)]
        [Column(TypeName = "varchar")]
        public string NameParam
        {
            get; set;
        }

        [Required]
        [MaxLength(200)]
        [Column(TypeName = "varchar")]
        public string ParamType
        {
            get; set;
        }

        public byte RNo
        {
            get; set;
        }
    }
    /// <summary>
    /// The key Id is at most 50 characters. Every FormId field in this file uses that same limit,
    /// except EventModel.ShowFormId. FormCodeN and FormObjsN are ntext columns with no length
    /// limit.
    /// </summary>
    public class FormModel
    {
        [MaxLength(50)]
        [Required]
        public string Id
        {
            get; set;
        }

        [MaxLength(300)]
        public string FormTitle
        {
            get; set;
        }

        [Column(TypeName = "ntext")]
        public string FormCodeN
        {
            get; set;
        }

        [Column(TypeName = "ntext")]
        public string FormObjsN
        {
            get; set;
        }

        /// <summary>
        /// Three nullable service ids, one each for add, edit and delete. A null here means no
        /// value was set, which is distinct from 0.
        /// </summary>
        public int? AddSrvId
        {
            get; set;
        }


        public int? EditSrvId
        {
            get; set;
        }


        public int? DelSrvId
        {
            get; set;
        }

        [MaxLength(100)]
        public string TblName
        {
            get; set;
        }

        [MaxLength(300)]
        public string KeyFields
        {
            get; set;
        }

        /// <summary>
        /// Height and Width are nullable shorts, so a size is at most 32767 and can be left unset.
        /// </summary>
        public short? Height
        {
            get; set;
        }

        public short? Width
        {
            get; set;
        }

        [MaxLength(4000)]
        public string CheckScript
        {
            get; set;
        }

        public byte? CodeModel
        {
            get; set;
        }


        /// <summary>
        /// Each Can flag is a nullable bool with three states: true, false and unset. Code that
        /// reads one must choose how to treat null, for example with ?? false.
        /// </summary>
        public bool? CanAdd
        {
            get; set;
        }

        public bool? CanEdit
        {
            get; set;
        }

        public bool? CanDel
        {
            get; set;
        }

        public bool? CanReport
        {
            get; set;
        }

        public bool? CanSave
        {
            get; set;
        }

        public bool? CanExport
        {
            get; set;
        }

        [MaxLength(1000)]
        public string EntityNames
        {
            get; set;
        }

        /// <summary>
        /// Systemic is a plain bool, so unlike the Can flags it is false when not set.
        /// </summary>
        public bool Systemic
        {
            get; set;
        }

        [MaxLength(900)]
        public string HelpUrl
        {
            get; set;
        }

        public bool? NoClose
        {
            get; set;
        }

        /// <summary>
        /// ModifiedOn and ModifierUid are both nullable, so a form can carry no modification record
        /// at all.
        /// </summary>
        public DateTime? ModifiedOn
        {
            get; set;
        }

        public int? ModifierUid
        {
            get; set;
        }

    }

    /// <summary>
    /// Adds three plain bool flags that default to false. The class inherits every FormModel
    /// property together with its annotations.
    /// </summary>
    public class CustomFormModel : FormModel
    {
        public bool NeedInit
        {
            get; set;
        }

        public bool NeedCheck
        {
            get; set;
        }
        public bool HasMapper
        {
            get; set;
        }
    }

    /// <summary>
    /// Id and the nullable ParentId are both int, so ParentId can carry another row's Id. FormId
    /// uses the same 50-character limit as FormModel.Id. P1 to P7 are seven fixed text slots of up
    /// to 300 characters each.
    /// </summary>
    public class SystemDefineModel
    {
        public int Id { get; set; }

        [MaxLength(300)]
        public string SystemName
        {
            get; set;
        }

        /// <summary>
        /// Enable is an int, not a bool, so it can hold more than two values. Nothing in this class
        /// restricts which ones.
        /// </summary>
        public int Enable
        {
            get; set;
        }

        public int Index
        {
            get; set;
        }

        public int? ParentId
        {
            get; set;
        }

        [MaxLength(50)]
        [Column(TypeName = "varchar")]
        public string FormId
        {
            get; set;
        }

        [MaxLength(250)]
        public string Desc
        {
            get; set;
        }

        [MaxLength(50)]
        [Column(TypeName = "varchar")]
        public string PreFix
        {
            get; set;
        }

        [MaxLength(300)]
        public string P1
        {
            get; set;
        }

        [MaxLength(300)]
        public string P2
        {
            get; set;
        }

        [MaxLength(300)]
        public string P3
        {
            get; set;
        }

        [MaxLength(300)]
        public string P4
        {
            get; set;
        }

        [MaxLength(300)]
        public string P5
        {
            get; set;
        }

        [MaxLength(300)]
        public string P6
        {
            get; set;
        }

        [MaxLength(300)]
        public string P7
        {
            get; set;
        }

        public int? IconId
        {
            get; set;
        }

        /// <summary>
        /// Z is the only required field of this class and, at 900 varchar characters, also its
        /// longest.
        /// </summary>
        [Required]
        [MaxLength(900)]
        [Column(TypeName = "varchar")]
        public string Z
        {
            get; set;
        }

        public bool IsModal
        {
            get; set;
        }

        /// <summary>
        /// MenuType is a byte, so its value stays within 0 to 255.
        /// </summary>
        public byte MenuType
        {
            get; set;
        }


        public DateTime? ModifiedOn
        {
            get; set;
        }

        public DateTime? PublishDate
        {
            get; set;
        }

        /// <summary>
        /// Int16 and Boolean are the same types as short and bool, so these two behave like the
        /// nullable fields above.
        /// </summary>
        public Int16? ProjectState
        {
            get; set;
        }

        public Boolean? LockState
        {
            get; set;
        }
    }

    /// <summary>
    /// Adds the nullable add, edit and delete service ids also found on FormModel.
    /// LastFormModifiedOn is a second timestamp beside the inherited ModifiedOn.
    /// </summary>
    public class SystemMenuModel : SystemDefineModel
    {
        public int? AddSrvId
        {
            get; set;
        }

        public int? EditSrvId
        {
            get; set;
        }

        public int? DelSrvId
        {
            get; set;
        }

        public DateTime? LastFormModifiedOn
        {
            get; set;
        }
    }

    /// <summary>
    /// Only FormId is required. The object, field and table names, the default value and the Dyn
    /// expressions are optional text, each with its own length limit.
    /// </summary>
    public class ObjectMapperModel
    {
        public int Id { get; set; }

        [Required]
        [MaxLength(50)]
        [Column(TypeName = "varchar")]
        public string FormId
        {
            get; set;
        }

        [MaxLength(4000)]
        public string DefValue
        {
            get; set;
        }

        [MaxLength(200)]
        public string ObjName
        {
            get; set;
        }

        [MaxLength(200)]
        public string FieldName
        {
            get; set;
        }

        [MaxLength(200)]
        public string TblName
        {
            get; set;
        }

        [MaxLength(900)]
        public string Formula
        {
            get; set;
        }

        /// <summary>
        /// LookUpSql has no MaxLength, so it is the one unbounded string in this class.
        /// </summary>
        public string LookUpSql
        {
            get; set;
        }

        [MaxLength(300)]
        public string Remark
        {
            get; set;
        }

        /// <summary>
        /// LevelA is a nullable byte. FormLevelPropModel.LevelA has the same 0 to 255 range but
        /// cannot be null.
        /// </summary>
        public byte? LevelA
        {
            get; set;
        }

        [MaxLength(900)]
        public string DynCaption
        {
            get; set;
        }


        [MaxLength(900)]
        public string DynVisible
        {
            get; set;
        }

        /// <summary>
        /// FieldOption is varchar text here, while EntityControlModel.FieldOption is a nullable
        /// byte. Copying between them needs a conversion.
        /// </summary>
        [MaxLength(300)]
        [Column(TypeName = "varchar")]
        public string FieldOption
        {
            get; set;
        }

        [MaxLength(4000)]
        public string WebMethods
        {
            get; set;
        }

        [MaxLength(4000)]
        public string DynEnable
        {
            get; set;
        }

    }

    /// <summary>
    /// FormId, Name and CommandType are required, and CommandScript is unbounded ntext. Seven
    /// numbered pairs of ParamCtrl and Param fields give a fixed number of parameter slots.
    /// </summary>
    public class EventModel
    {
        /// <summary>
        /// The explicit constructor does nothing beyond what the implicit default one would do. It
        /// keeps new EventModel() and object initializers available.
        /// </summary>
        public EventModel()
        {
        }
        [Required]
        [MaxLength(50)]
        [Column(TypeName = "varchar")]
        public string FormId
        {
            get; set;
        }

        [Required]
        [MaxLength(100)]
        [Column(TypeName = "varchar")]
        public string Name
        {
            get; set;
        }

        /// <summary>
        /// CommandType is limited to 10 varchar characters, so a longer value fails validation.
        /// </summary>
        [Required]
        [MaxLength(10)]
        [Column(TypeName = "varchar")]
        public string CommandType
        {
            get; set;
        }

        [Column(TypeName = "ntext")]
        public string CommandScript
        {
            get; set;
        }

        /// <summary>
        /// ShowFormId is a char column of at most 5 characters, unlike the 50-character FormId. A
        /// SQL char column is fixed width, so shorter values are stored padded with trailing
        /// spaces.
        /// </summary>
        [MaxLength(5)]
        [Column(TypeName = "char")]
        public string ShowFormId
        {
            get; set;
        }

        [MaxLength(300)]
        [Column(TypeName = "varchar")]
        public string CommandCtrl
        {
            get; set;
        }

        /// <summary>
        /// Each ParamCtrl and Param field is varchar of at most 200 characters. There is no slot
        /// past the seventh pair, while DynParams below is unbounded text.
        /// </summary>
        [MaxLength(200)]
        [Column(TypeName = "varchar")]
        public string ParamCtrl1
        {
            get; set;
        }

        [MaxLength(200)]
        [Column(TypeName = "varchar")]
        public string Param1
        {
            get; set;
        }

        [MaxLength(200)]
        [Column(TypeName = "varchar")]
        public string ParamCtrl2
        {
            get; set;
        }

        [MaxLength(200)]
        [Column(TypeName = "varchar")]
        public string Param2
        {
            get; set;
        }

        [MaxLength(200)]
        [Column(TypeName = "varchar")]
        public string ParamCtrl3
        {
            get; set;
        }

        [MaxLength(200)]
        [Column(TypeName = "varchar")]
        public string Param3
        {
            get; set;
        }

        [MaxLength(200)]
        [Column(TypeName = "varchar")]
        public string ParamCtrl4
        {
            get; set;
        }

        [MaxLength(200)]
        [Column(TypeName = "varchar")]
        public string Param4
        {
            get; set;
        }

        [MaxLength(200)]
        [Column(TypeName = "varchar")]
        public string ParamCtrl5
        {
            get; set;
        }

        [MaxLength(200)]
        [Column(TypeName = "varchar")]
        public string Param5
        {
            get; set;
        }

        [MaxLength(200)]
        [Column(TypeName = "varchar")]
        public string ParamCtrl6
        {
            get; set;
        }

        [MaxLength(200)]
        [Column(TypeName = "varchar")]
        public string Param6
        {
            get; set;
        }

        [MaxLength(200)]
        [Column(TypeName = "varchar")]
        public string ParamCtrl7
        {
            get; set;
        }

        [MaxLength(200)]
        [Column(TypeName = "varchar")]
        public string Param7
        {
            get; set;
        }

        /// <summary>
        /// These five flags are nullable bool, so each can be true, false or unset.
        /// </summary>
        public bool? FinalMessage
        {
            get; set;
        }

        public bool? RefreshAfter
        {
            get; set;
        }

        public bool? Waite4Commit
        {
            get; set;
        }

        public bool? OnSucessClose
        {
            get; set;
        }

        public bool? MultiSelParam
        {
            get; set;
        }

        [MaxLength(900)]
        public string Title
        {
            get; set;
        }

        [MaxLength(3000)]
        public string OtherFields
        {
            get; set;
        }

        /// <summary>
        /// ActiveLevel is a non-nullable short and is 0 when not assigned.
        /// </summary>
        public short ActiveLevel
        {
            get; set;
        }

        [MaxLength(300)]
        public string ParamOutCtrl
        {
            get; set;
        }

        [MaxLength(300)]
        public string ParamOutField
        {
            get; set;
        }

        [MaxLength(400)]
        public string ReportGroup
        {
            get; set;
        }

        /// <summary>
        /// NextEventName allows up to 4000 characters, far more than the 100 allowed for Name.
        /// </summary>
        [MaxLength(4000)]
        public string NextEventName
        {
            get; set;
        }

        public byte? EventType
        {
            get; set;
        }

        /// <summary>
        /// DynParams and DynParamsOut carry no length attribute or column type. With the ntext
        /// CommandScript, they are the unbounded strings of this class.
        /// </summary>
        public string DynParams
        {
            get; set;
        }

        public string DynParamsOut
        {
            get; set;
        }

        [MaxLength(900)]
        public string CommandMenu
        {
            get; set;
        }
        /// <summary>
        /// EventOrder is a nullable Int16, so an event can be left without an order value.
        /// </summary>
        public Int16? EventOrder
        {
            get; set;
        }
    }

    /// <summary>
    /// Pairs an entity name with a load query. Neither property has annotations, so validation
    /// imposes no required flag or length on them.
    /// </summary>
    public class EntitySaveEventModel
    {
        public EntitySaveEventModel()
        {
        }

        public string EntityName
        {
            get; set;
        }

        public string LoadSql
        {
            get; set;
        }
    }

    /// <summary>
    /// ObjName and FieldName are both required varchar of up to 200 characters. FieldOption is a
    /// nullable byte here rather than text.
    /// </summary>
    public class EntityControlModel
    {
        [Required]
        [MaxLength(200)]
        [Column(TypeName = "varchar")]
        public string ObjName
        {
            get; set;
        }

        [Required]
        [MaxLength(200)]
        [Column(TypeName = "varchar")]
        public string FieldName
        {
            get; set;
        }


        public byte? FieldOption
        {
            get; set;
        }

        public string LookUpSql
        {
            get; set;
        }

        /// <summary>
        /// DefaultValue allows 400 characters, while ObjectMapperModel.DefValue allows 4000 and
        /// FormObjectModel.DefValue has no limit.
        /// </summary>
        [MaxLength(400)]
        public string DefaultValue
        {
            get; set;
        }

        [MaxLength(50)]
        [Column(TypeName = "varchar")]
        public string EditMask
        {
            get; set;
        }

        public Int16? OrderA
        {
            get; set;
        }
    }

    /// <summary>
    /// All four strings are required varchar: FormId up to 50 characters, and UiControl, ObjName
    /// and FieldName up to 200.
    /// </summary>
    public class FormControlMapperModel
    {
        public int Code
        {
            get; set;
        }

        [Required]
        [MaxLength(50)]
        [Column(TypeName = "varchar")]
        public string FormId
        {
            get; set;
        }

        [Required]
        [MaxLength(200)]
        [Column(TypeName = "varchar")]
        public string UiControl
        {
            get; set;
        }

        [Required]
        [MaxLength(200)]
        [Column(TypeName = "varchar")]
        public string ObjName
        {
            get; set;
        }

        [Required]
        [MaxLength(200)]
        [Column(TypeName = "varchar")]
        public string FieldName
        {
            get; set;
        }
    }

    /// <summary>
    /// LevelA is a byte from 0 to 255, and SqlLevel is unbounded ntext. Caption is the only
    /// required string besides FormId.
    /// </summary>
    public class FormLevelPropModel
    {
        [Required]
        [MaxLength(50)]
        [Column(TypeName = "varchar")]
        public string FormId
        {
            get; set;
        }

        public byte LevelA
        {
            get; set;
        }

        [Column(TypeName = "ntext")]
        public string SqlLevel
        {
            get; set;
        }

        [Required]
        [MaxLength(300)]
        public string Caption
        {
            get; set;
        }

        [MaxLength(300)]
        public string KeyFieldName
        {
            get; set;
        }

        [MaxLength(300)]
        public string RefFieldName
        {
            get; set;
        }

        [MaxLength(300)]
        public string NameField
        {
            get; set;
        }

        [MaxLength(300)]
        public string MainTable
        {
            get; set;
        }

        [MaxLength(500)]
        public string DefSort
        {
            get; set;
        }

        /// <summary>
        /// LevelColor holds at most 10 varchar characters.
        /// </summary>
        [MaxLength(10)]
        [Column(TypeName = "varchar")]
        public string LevelColor
        {
            get; set;
        }

    }

    /// <summary>
    /// Position and size are non-nullable shorts that default to 0, and CtrlEnabled and CtrlVisible
    /// default to false. DefValue, Validation, LookupItems, LookupCodes and ExtProps have no length
    /// limit.
    /// </summary>
    public class FormObjectModel
    {
        public int Id
        {
            get; set;
        }

        [Required]
        [MaxLength(50)]
        [Column(TypeName = "varchar")]
        public string FormId
        {
            get; set;
        }

        [MaxLength(200)]
        [Column(TypeName = "varchar")]
        public string Container
        {
            get; set;
        }

        [Required]
        [MaxLength(400)]
        [Column(TypeName = "varchar")]
        public string ComponentName
        {
            get; set;
        }

        [MaxLength(255)]
        public string ObjClassName
        {
            get; set;
        }

        public string DefValue
        {
            get; set;
        }

        public string Validation
        {
            get; set;
        }

        public string LookupItems
        {
            get; set;
        }

        public string LookupCodes
        {
            get; set;
        }

        /// <summary>
        /// ObjectModel hands this text to ExtendedProperties, which reads it as semicolon-separated
        /// key=value pairs such as "Level=2;Hint=Save".
        /// </summary>
        public string ExtProps
        {
            get; set;
        }

        [MaxLength(900)]
        public string Caption
        {
            get; set;
        }

        public short CtrlHeight
        {
            get; set;
        }

        public short CtrlWidth
        {
            get; set;
        }

        public short CtrlLeft
        {
            get; set;
        }

        public short CtrlTop
        {
            get; set;
        }


        public bool CtrlEnabled
        {
            get; set;
        }


        public bool CtrlVisible
        {
            get; set;
        }

        /// <summary>
        /// Anchors is limited to 4 varchar characters.
        /// </summary>
        [MaxLength(4)]
        [Column(TypeName = "varchar")]
        public string Anchors
        {
            get; set;
        }

        /// <summary>
        /// A new object starts with TabOrder at -1 rather than null or 0. Assigning null still
        /// stores null.
        /// </summary>
        public short? TabOrder { get; set; } = -1;
    }

    /// <summary>
    /// Adds runtime fields with no annotations. ExtPropsValue builds a new ExtendedProperties from
    /// the current ExtProps on every read, so a change to ExtProps shows at once and nothing is
    /// cached.
    /// </summary>
    public class ObjectModel : FormObjectModel
    {
        public string FieldName { get; set; }
        public bool IsLookUp { get; set; }
        public string Tag { get; set; }
        public bool IsRequired { get; set; }
        public bool IsOnline { get; set; }
        public string Style { get; set; }
        public string DefText { get; set; }
        public string EventName { get; set; }
        public bool ExportExcel { get; set; }
        public ExtendedProperties ExtPropsValue => new ExtendedProperties(ExtProps);
    }

    /// <summary>
    /// Every property calls GetExtPropsValue, which splits the whole stored string again on each
    /// access. Reading many properties in a loop repeats that work each time.
    /// </summary>
    public class ExtendedProperties
    {
        public ExtendedProperties(string extProps)
        {
            _extProps = extProps;
        }

        private readonly string _extProps;


        /// <summary>
        /// The list properties split the found value on commas: "DsCols=Code,Name" gives ["Code",
        /// "Name"], and "KamaCols=a,,b" gives ["a", "", "b"] with an empty middle entry. When the
        /// chain before ?. yields null, ?? supplies a new empty list, so these properties never
        /// return null.
        /// </summary>
        public List<string> DsCols => GetExtPropsValue("DsCols").Iff(string.Empty)?.Split(',').ToList() ?? new List<string>();

        public List<string> KamaCols => GetExtPropsValue("KamaCols").Iff(string.Empty)?.Split(',').ToList() ?? new List<string>();

        public List<string> DateCols => GetExtPropsValue("DateCols").Iff(string.Empty)?.Split(',').ToList() ?? new List<string>();

        public List<string> ColWidths => GetExtPropsValue("ColWidths").Iff(string.Empty)?.Split(',').ToList() ?? new List<string>();

        public List<string> ColTypes => GetExtPropsValue("ColTypes").Iff(string.Empty)?.Split(',').ToList() ?? new List<string>();

        public List<string> IsLookUps => GetExtPropsValue("IsLookUps").Iff(string.Empty)?.Split(',').ToList() ?? new List<string>();

        public List<string> ReadOnlyCols => GetExtPropsValue("ReadOnlyCols").Iff(string.Empty)?.Split(',').ToList() ?? new List<string>();

        public List<string> ColGroups => GetExtPropsValue("ColGroups").Iff(string.Empty)?.Split(',').ToList() ?? new List<string>();

        public List<string> ColColors => GetExtPropsValue("ColColors").Iff(string.Empty)?.Split(',').ToList() ?? new List<string>();



        /// <summary>
        /// String properties return the found text with no trimming, so "Hint= Save" gives " Save"
        /// with its leading space.
        /// </summary>
        public string EditMask => GetExtPropsValue("EditMask");

        public string PopupMenu => GetExtPropsValue("PopupMenu");
        public string KeyField => GetExtPropsValue("KeyField");
        public string ObjName => GetExtPropsValue("ObjName");
        public string ShortCut => GetExtPropsValue("ShortCut");
        public string Hint => GetExtPropsValue("Hint");

        public string DropDownMenu => GetExtPropsValue("DropDownMenu");

        public string LPos => GetExtPropsValue("LPos");

        public string FontColor => GetExtPropsValue("FontColor");
        public string Color => GetExtPropsValue("Color");
        public string FontStyle => GetExtPropsValue("FontStyle");

        /// <summary>
        /// Checked and HasReport also accept the exact lowercase text true as a second test after
        /// ToBool. Either test succeeding gives true, while the other bool properties rely on
        /// ToBool alone.
        /// </summary>
        public bool Checked => GetExtPropsValue("Checked").ToBool() || GetExtPropsValue("Checked") == "true";

        public bool HasReport => GetExtPropsValue("HasReport").ToBool() || GetExtPropsValue("HasReport") == "true";

        public bool ReadOnly => GetExtPropsValue("ReadOnly").ToBool();

        public bool MultiSelect => GetExtPropsValue("MultiSelect").ToBool();

        /// <summary>
        /// HasIndicator first converts the text with ToInt(1) and then turns that int into a bool.
        /// The other bool properties call ToBool on the text directly.
        /// </summary>
        public bool HasIndicator => GetExtPropsValue("HasIndicator").ToInt(1).ToBool();

        public bool Numeric => GetExtPropsValue("Numeric").ToBool();
        public bool IsKama => GetExtPropsValue("IsKama").ToBool();


        /// <summary>
        /// The int properties pass different arguments to ToInt: 1 for Level, 80 for LblWidth, -1
        /// for most of the rest, and none for ActivePageIndex.
        /// </summary>
        public int Level => GetExtPropsValue("Level").ToInt(1);

        public int ActivePageIndex => GetExtPropsValue("ActivePageIndex").ToInt();

        /// <summary>
        /// The key is written lblWidth, yet it still matches "LblWidth=" in the text because
        /// GetExtPropsValue lowercases both sides.
        /// </summary>
        public int LblWidth => GetExtPropsValue("lblWidth").ToInt(80);

        public int MinPanelHeight => GetExtPropsValue("MinPanelHeight").ToInt(-1);
        public int Index => GetExtPropsValue("Index").ToInt(-1);

        public int ItemIndex => GetExtPropsValue("ItemIndex").ToInt(-1);

        public int FontSize => GetExtPropsValue("FontSize").ToInt(-1);

        public int Columns => GetExtPropsValue("Columns").ToInt(-1);

        public int ButtonWidth => GetExtPropsValue("ButtonWidth").ToInt(-1);

        public int ButtonHeight => GetExtPropsValue("ButtonHeight").ToInt(-1);

        public bool TextWithCode => GetExtPropsValue("TextWithCode").ToBool();
        public bool AutoScroll => GetExtPropsValue("AutoScroll").ToBool();
        /// <summary>
        /// Splits the text on ';' and takes the first entry whose part before '=' equals the key,
        /// ignoring case, then returns the part after that '='. For "Level=2;Hint=Save" and key
        /// "hint", the entries are "Level=2" and "Hint=Save"; the second matches and the result is
        /// "Save". With no match, FirstOrDefault gives null, ?. stops, and ToStringEmpty gets that
        /// null. Only the first match counts, the result ends at any second '=' ("Hint=a=b" gives
        /// "a"), and spaces around a key prevent a match.
        /// </summary>
        public string GetExtPropsValue(string key)
        {
            return
                (_extProps.ToStringEmpty()
                    .Split(';')
                    .FirstOrDefault(x => x.Split('=')[0].ToLower() == key.ToLower())
                    ?.Split('=')[1])
                    .ToStringEmpty();
        }
    }
    /// <summary>
    /// ClassName is required, and KeyField and DbName are varchar. The position and size shorts
    /// LeftPos, TopPos, HeightA and WidthA are nullable and can all be left unset.
    /// </summary>
    public class ObjClassModel
    {
        [Required]
        [MaxLength(200)]
        public string ClassName
        {
            get; set;
        }

        [MaxLength(255)]
        public string Remark
        {
            get; set;
        }


        public short? LeftPos
        {
            get; set;
        }


        public short? TopPos
        {
            get; set;
        }


        public short? HeightA
        {
            get; set;
        }


        public short? WidthA
        {
            get; set;
        }

        [MaxLength(300)]
        [Column(TypeName = "varchar")]
        public string KeyField
        {
            get; set;
        }

        [MaxLength(200)]
        [Column(TypeName = "varchar")]
        public string DbName
        {
            get; set;
        }


        /// <summary>
        /// SystemIdA is a nullable long here, while FunctionSqlModel.SystemIdA is varchar text of
        /// up to 4000 characters, so the two fields do not share a type.
        /// </summary>
        public long? SystemIdA
        {
            get; set;
        }


        public bool? IsTableExist
        {
            get; set;
        }
    }

    /// <summary>
    /// ClassName and PropName are required, and ClassName has the same 200-character limit as
    /// ObjClassModel.ClassName. The inheritance, type and flag fields are all nullable.
    /// </summary>
    public class ObjClassDetailModel
    {
        [Required]
        [MaxLength(200)]
        public string ClassName
        {
            get; set;
        }

        [Required]
        [MaxLength(200)]
        public string PropName
        {
            get; set;
        }

        [MaxLength(200)]
        public string? InheritedClass
        {
            get; set;
        }

        [MaxLength(200)]
        public string? InheritedProp
        {
            get; set;
        }

        [MaxLength(200)]
        public string? Remark
        {
            get; set;
        }

        [MaxLength(300)]
        public string? InitialValue
        {
            get; set;
        }


        [MaxLength(300)]
        public string? TypeName
        {
            get; set;
        }


        public bool? IsRequired
        {
            get; set;
        }


        public bool? IsPrimeryKey
        {
            get; set;
        }


        public bool? IsIdentity
        {
            get; set;
        }

        /// <summary>
        /// FieldSize is text of at most five varchar characters, not a number, so any size must fit
        /// in five characters.
        /// </summary>
        [MaxLength(5)]
        [Column(TypeName = "varchar")]
        public string? FieldSize
        {
            get; set;
        }


        /// <summary>
        /// OrderA is a nullable short, so a property can be left without an order.
        /// </summary>
        public short? OrderA
        {
            get; set;
        }
    }

    /// <summary>
    /// All five strings are required varchar. MasterKey and DetailKey allow 900 characters, against
    /// 300 for the constraint and table names.
    /// </summary>
    public class ObjClassRelationModel
    {
        [Required]
        [MaxLength(300)]
        [Column(TypeName = "varchar")]
        public string ConstName
        {
            get; set;
        }

        [Required]
        [MaxLength(300)]
        [Column(TypeName = "varchar")]
        public string TblMaster
        {
            get; set;
        }

        [Required]
        [MaxLength(300)]
        [Column(TypeName = "varchar")]
        public string TblDetail
        {
            get; set;
        }

        [Required]
        [MaxLength(900)]
        [Column(TypeName = "varchar")]
        public string MasterKey
        {
            get; set;
        }

        [Required]
        [MaxLength(900)]
        [Column(TypeName = "varchar")]
        public string DetailKey
        {
            get; set;
        }
    }

    /// <summary>
    /// Adds an int RowIndex, which is 0 unless assigned.
    /// </summary>
    public class ObjCustomClassRelationModel : ObjClassRelationModel
    {
        public int RowIndex
        {
            get; set;
        }
    }
    /// <summary>
    /// A short Code paired with a required Name of up to 200 characters. FunctionSqlModel.TypeCode
    /// uses the same Int16 type.
    /// </summary>
    public class FunctionTypeSqlModel
    {
        public Int16 Code { get; set; }

        [Required]
        [MaxLength(200)]
        public string Name { get; set; }
    }
    /// <summary>
    /// Code is a 64-bit integer, and Caption and Name are required text with their own limits.
    /// SystemIdA is varchar text of up to 4000 characters.
    /// </summary>
    public class FunctionSqlModel
    {
        public Int64 Code
        {
            get; set;
        }

        [Required]
        [MaxLength(200)]
        [Column(TypeName = "varchar")]
        public string Name
        {
            get; set;
        }

        public Int16 TypeCode
        {
            get; set;
        }

        [Required]
        [MaxLength(500)]
        public string Caption
        {
            get; set;
        }

        /// <summary>
        /// Required makes validation reject a null, empty or whitespace-only Script. With no
        /// MaxLength, the script may be any length.
        /// </summary>
        [Required]

        public string Script
        {
            get; set;
        }

        [MaxLength(4000)]
        [Column(TypeName = "varchar")]
        public string SystemIdA
        {
            get; set;
        }
    }
    /// <summary>
    /// Adds Type and __Rc to a script row. SystemImporterModel.FunctionsSql and FunctionTypesSql
    /// both hold this type.
    /// </summary>
    public class ScriptModel : FunctionSqlModel
    {
        public string Type { get; set; }
        public long __Rc { get; set; }
    }

    #endregion
}
