/*
 * Keeps a JSON text of custom field values. Each time the text is set, it is parsed with Json.NET
 * into custom_field_dynamic, which is not mapped to the database and which UpdateHTML later reads.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Framework.Yoda
{
    public class YodaCustomFieldBaseEntity : YodaEntity
    {
        public YodaCustomFieldBaseEntity()
        {
        }

        private string _campo_customizado = string.Empty;

        [YodaDataJsonType(JsonField = true)]
        public string campo_customizado
        {
            get
            {
                return _campo_customizado;
            }
            set
            {
                _campo_customizado = value;
                UpdateCustomFieldDynamic();
            }
        }

        [NotMapped]
        public dynamic custom_field_dynamic { get; set; }

        private void UpdateCustomFieldDynamic()
        {
            // Null or empty text skips parsing, so custom_field_dynamic keeps whatever object it
            // held before.
            if (_campo_customizado != null && _campo_customizado != string.Empty)
            {
                custom_field_dynamic = JsonConvert.DeserializeObject<object>(_campo_customizado);
            }
        }
    }
}
