/*
 * Shared base for the SQLite-stored models. Pk is the auto-incremented table key, while Id and
 * ParentId carry the remote grouping set by the service. ToString lists each public property and
 * its value, printing (null) for null values.
 */
using SQLite;
using System.Reflection;
using System.Text;
using Xamarin.Forms.Xaml;

namespace QUAVIVIA.Core.Models
{
    public class BaseModel : IBaseModel
    {
        [PrimaryKey, AutoIncrement]
        public int Pk { get; set; }
        public int Id { get; set; }
        public int ParentId { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }

        /// <summary>
        /// Filled on the first ToString call and reused afterwards. It uses the runtime type, so
        /// properties declared on subclasses are included.
        /// </summary>
        private PropertyInfo[] _PropertyInfos = null;

        public override string ToString()
        {
            if (_PropertyInfos == null)
                _PropertyInfos = this.GetType().GetProperties();

            var sb = new StringBuilder();

            sb.AppendLine($"Model Name: {this.GetType().Name}");

            foreach (var info in _PropertyInfos)
            {
                var val = info.GetValue(this, null) ?? "(null)";
                sb.AppendLine($"{info.Name}: {val.ToString()}");
            }

            return sb.ToString();
        }
    }
}
