/*
 * Holds one system task's two name strings, Task_Ename and Task_Fname.
 */
namespace RalroZo.Models
{
    public class SystemTaskModel
    {
        public string Task_Ename { get; set; }
        public string Task_Fname { get; set; }
    }
}
