/*
 * Configuration entries named by module code and config name, each holding a string value, a
 * description, a read-only flag and a pattern string; the list wrapper's constructor starts
 * Configs empty.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class SystemConfigEntity : BaseEntity
    {
        public string ModuleCode { get; set; }
        public string ConfigName { get; set; }
        public string ConfigValue { get; set; }
        public string ConfigDescription { get; set; }
        public bool ReadOnly { get; set; }
        public string RegularExpression { get; set; }
    }

    public class SystemConfigList:TotalRecords
    {
        public SystemConfigList()
        {
            Configs = new List<SystemConfigEntity>();
        }
        public List<SystemConfigEntity> Configs { get; set; }
    }
}
