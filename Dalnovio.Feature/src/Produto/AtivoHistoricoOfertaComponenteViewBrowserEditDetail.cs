/*
 * Detail grid captioned "Componentes" for AtivoHistoricoOfertaComponenteEntity rows, whose edit
 * form is built with the current produto value.
 */
using Dalnovio.Common.Database;
using Dalnovio.Common.Utils;
using static Dalnovio.Common.Utils.GUI;
using Dalnovio.Framework.CoreApplication;
using Dalnovio.Framework.Yoda;
using System;

namespace Dalnovio.Feature.Produto
{
    public class AtivoHistoricoOfertaComponenteViewBrowserEditDetail : YodaViewBrowserEditDetail<AtivoHistoricoOfertaComponenteEntity>
    {
        /// <summary>
        /// Read on every GetViewEdit call, so it must be assigned before an edit form opens; it is
        /// null until set.
        /// </summary>
        public Guid? produto { get; set; }

        public override string GetCaption()
        {
            return "Componentes";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new AtivoHistoricoOfertaComponenteViewEdit(produto);
        }
    }
}
