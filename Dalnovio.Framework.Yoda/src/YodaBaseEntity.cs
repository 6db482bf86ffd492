/*
 * Adds nullable creation and update audit fields (who and when) to YodaEntity, and declares two
 * view orderings, both descending: one by created_at and one by updated_at.
 */
using Dalnovio.API;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalnovio.Framework.Yoda
{
    [YodaViewOrderBy("Data de Criação", new string[] { "created_at" }, YodaViewOrderByDirection.Desc, YodaDataType.Text)]
    [YodaViewOrderBy("Data de Atualização", new string[] { "updated_at" }, YodaViewOrderByDirection.Desc, YodaDataType.Text)]
    public class YodaBaseEntity : YodaEntity
    {
        public YodaBaseEntity()
        {
        }

        public string created_by { get; set; }

        public DateTime? created_at { get; set; }

        public string updated_by { get; set; }

        public DateTime? updated_at { get; set; }
    }
}
