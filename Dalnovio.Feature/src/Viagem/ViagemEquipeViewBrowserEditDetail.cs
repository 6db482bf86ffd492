using System;

using DevExpress.XtraGrid.Views.Grid;


using Dalnovio.Common.Utils;
using Dalnovio.Framework.Yoda;


namespace Dalnovio.Feature.Viagem
{
	///<summary>
	///<para>Determina a instância do browser da Equipe.</para>
	///</summary>
    public class ViagemEquipeViewBrowserEditDetail : YodaViewBrowserEditDetail<ViagemEquipeEntity>
    {
        public override string GetCaption()
        {
            return "Equipe";
        }

        public override IYodaViewEdit GetViewEdit(YodaEntity a_entity)
        {
            return new ViagemEquipeViewEdit();
        }

		/// <summary>
		/// <para>Usado para registrar os eventos de interação com a camada API.</para>
		/// </summary>
        public override void RegisterRequestsActions()
        {
            base.RegisterRequestsActions();
            // Removing a crew row calls the API delete, and the grid uses its result.
            this.RegisterRequestEvent(delegate(Object a_sender)
            {
                return new ViagemEquipeController().Delete(a_sender as ViagemEquipeEntity);
            },
            YodaViewAutoSaveRule.Delete);
        }
    }
}
