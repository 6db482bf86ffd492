/*
 * Edits a project stage record, with an optional parent stage picked through a search lookup, and
 * numbers stages automatically. ConfigureLookups builds the parent lookup from controls made in
 * CreateComponents, and RegisterDefaultEvents and Bind then use that lookup, so that order must
 * hold. When the current entity changes, the lookup is narrowed to the entity's documento and a
 * new top-level stage gets the next sequential code. Picking a parent rewrites the code as the
 * parent's code plus a child index. Saves go straight to EtapaProjetoController once the field
 * rules in GetValidator pass.
 */
using System;
using System.Linq;
using DevExpress.XtraEditors;
using Dalnovio.Framework.TableLayoutControl;
using Dalnovio.Framework.Yoda;
	
namespace Dalnovio.Feature.Negocio
{
	public class EtapaProjetoViewEdit : YodaViewEdit<EtapaProjetoEntity>
	{
        /// <summary>
        /// Returned by GetController and also the target of the insert, update and delete actions
        /// registered in RegisterRequestsActions.
        /// </summary>
        private EtapaProjetoController Controller { get; set; }

		MemoEdit te_descricao;
		TextEdit te_valor;
		SpinEdit te_ordem;
		TextEdit te_titulo;
        /// <summary>
        /// Built in ConfigureLookups over le_etapa_pai and te_etapa_pai and null until then, so
        /// OnChangedCurrent, RegisterDefaultEvents and Bind rely on ConfigureLookups having already
        /// run.
        /// </summary>
        private EtapaProjetoViewLookup EtapaProjetoLookup { get; set; }
        SearchLookUpEdit le_etapa_pai;
		TextEdit te_etapa_pai;

        public override YodaController<EtapaProjetoEntity> GetController()
        {
            return this.Controller;
        }
        
        
        public override void ConfigureLookups()
        {
            base.ConfigureLookups();
            this.EtapaProjetoLookup = new EtapaProjetoViewLookup(this, le_etapa_pai, te_etapa_pai);
        }

        public override void OnChangedCurrent(EtapaProjetoEntity a_entity)
        {
            base.OnChangedCurrent(a_entity);
            // The constraint is a lambda over this entity, so it limits the parent lookup by this
            // entity's documento each time the lookup re-reads; Refresh applies it at once.
            this.EtapaProjetoLookup.PushConstraint("documento", () => {
                return a_entity.documento;
            }, true);
            this.EtapaProjetoLookup.Refresh();
            // A non-empty etapaprojeto marks a stored stage, whose code and order are kept; only a
            // new stage is numbered below.
            if (a_entity.etapaprojeto != default(Guid))
                return;
            // Counts the top-level stages (no parent) of the same documento: with three such
            // stages, titulo becomes "4" and ordem 4.
            var allSistemasProjetoInTarefa = new EtapaProjetoController().RetriveAll(x => x.documento == a_entity.documento && x.etapapai_id == null);
            string generatedTitulo = (allSistemasProjetoInTarefa.Count() + 1).ToString();
            a_entity.titulo = generatedTitulo;
            a_entity.ordem = allSistemasProjetoInTarefa.Count() + 1;
            // Re-sets the entity as current after its titulo and ordem were changed.
            this.SetCurrent(a_entity);
        }

        public override void RegisterDefaultEvents()
        {
            base.RegisterDefaultEvents();
            this.EtapaProjetoLookup.RegisterEventOnChanged(EventEtapaOnChanged);
        }
        /// <summary>
        /// Runs when a parent is picked in the lookup; a_entity is the chosen parent, and an empty
        /// id means no real parent, so the code is left as it was.
        /// </summary>
        private void EventEtapaOnChanged(EtapaProjetoEntity a_entity){
            if (a_entity.etapaprojeto == default(Guid))
                return;

            var currentEtapaId = this.GetCurrent().etapaprojeto;
            // Counts the other children of the chosen parent in the same documento, leaving out
            // the stage being edited so it does not count itself when its parent is picked again.
            var allSistemasProjetoInTarefa = new EtapaProjetoController().RetriveAll(x => x.documento == a_entity.documento && x.etapapai_id == a_entity.etapaprojeto && x.etapaprojeto != null && x.etapaprojeto != currentEtapaId);
            var valueSistemasProjetoInTarefa = new EtapaProjetoController().RetriveOne(x => x.etapaprojeto == a_entity.etapaprojeto);
            // Child code is the parent's code, a dot and the next index: parent "2" with two other
            // children gives "2.3" and ordem 3.
            var generatedTitulo = valueSistemasProjetoInTarefa.titulo + "." + (allSistemasProjetoInTarefa.Count() + 1).ToString();
			
            var entityCurrent = this.GetCurrent();
			
			entityCurrent.titulo = generatedTitulo;
			entityCurrent.ordem = allSistemasProjetoInTarefa.Count() + 1;
			
			this.SetCurrent(entityCurrent);
			// The new values are also written straight into the editors, so the visible code and
			// order change along with the entity.
			te_titulo.Text = generatedTitulo;
            te_ordem.Text = entityCurrent.ordem.ToString();
        }

        public override void CreateComponents()
		{
			base.CreateComponents();
			te_descricao = LayoutControlComponentDesigner.MemoEdit().Create();
			// The memo's length limit is set through the text-edit helper: up to 10000 characters.
			LayoutControlComponentDesigner.TextEdit().SetMaxLength(te_descricao, 10000);
            te_valor = LayoutControlComponentDesigner.TextEdit().Create(true);
            te_titulo = LayoutControlComponentDesigner.TextEdit().Create(true);
			LayoutControlComponentDesigner.TextEdit().SetMaxLength(te_valor, 50);
			// Nested codes such as "2.3.1" must fit in these 20 characters.
			LayoutControlComponentDesigner.TextEdit().SetMaxLength(te_titulo, 20);
			te_ordem = LayoutControlComponentDesigner.SpinEdit().Create();
			// Integer-only spin values, matching the whole-number ordem produced by the numbering
			// code.
			te_ordem.Properties.IsFloatValue = false;
			le_etapa_pai = LayoutControlComponentDesigner.LookUpEdit().CreateSearchLookUpEdit(true);
			te_etapa_pai = LayoutControlComponentDesigner.TextEdit().Create(false);
		}
		public override void Bind(EtapaProjetoEntity a_entity)
		{
			base.Bind(a_entity);
			this.BindTo(te_ordem, "ordem");
			this.BindTo(te_valor, "valor");
			this.BindTo(te_descricao, "descricao");
			this.BindTo(te_titulo, "titulo");
			// The parent lookup binds to the EtapaPai property, not to etapapai_id.
			this.BindTo(this.EtapaProjetoLookup, "EtapaPai");
		}

		public EtapaProjetoViewEdit() : base("No caption defined.")
		{
            this.Controller = new EtapaProjetoController();
		}
		
		public override TableLayoutControlDesigner GetLayout()
		{
			// Three rows: code beside the parent lookup, order beside value, then the description
			// across the whole width.
			this.LayoutViewEdit.AddRows(3);
			this.LayoutViewEdit.GetRow()
				.NewItem(te_titulo, 1, 2, 1, true).SetItemText("Código", true, false)
				.BackToRow()
				.NewItem(le_etapa_pai, 3, 10, 1, true).SetItemText("Registro pai", true, false)
				.BackToRow()
			.BackToLayoutControl()
				.GetRow()
				.NewItem(te_ordem, 1, 2, 1, true).SetItemText("Ordem", true, false)
				.BackToRow()
				.NewItem(te_valor, 3, 2, 1, true).SetItemText("Valor", true, false)
				.BackToRow()
			.BackToLayoutControl()
				.GetRow()
				.NewItem(te_descricao, 1, 12, 1, true).SetItemText("Descrição", true, false)
				.BackToRow()
			.BackToLayoutControl()
			.Build();
			return this.LayoutViewEdit;
		}
		
		public override string GetCaption()
		{
			return "Observações Gerais";
		}
		
		public override void RegisterRequestsActions()
        {
            // Each action casts the sender with as, so a sender of another type reaches the
            // controller as null.
            this.RegisterRequestEvent((a_sender) => Controller.Insert(a_sender as EtapaProjetoEntity), YodaViewAutoSaveRule.Insert);
            this.RegisterRequestEvent((a_sender) => Controller.Update(a_sender as EtapaProjetoEntity), YodaViewAutoSaveRule.Update);
            this.RegisterRequestEvent((a_sender) => Controller.Delete(a_sender as EtapaProjetoEntity), YodaViewAutoSaveRule.Delete);
        }

		public override YodaValidator<EtapaProjetoEntity> GetValidator(YodaViewAutoSaveRule a_autoSaveAction)
		{
            YodaValidator<EtapaProjetoEntity> validator = base.GetValidator(a_autoSaveAction);
			
			// Each predicate describes the failing case; a delete skips these field checks and
			// keeps only the base validator's rules.
			if(a_autoSaveAction != YodaViewAutoSaveRule.Delete)
            {
				validator.Push(this.te_descricao, x => x.descricao == null || x.descricao == String.Empty, "A descrição é obrigatória");
                // Rejects a stage whose parent id equals its own id.
                validator.Push(this.le_etapa_pai, x => x.etapapai_id != null && x.etapapai_id == x.etapaprojeto, "Náo é permitido cadastrar um registro como pai dele mesmo");
            }
            return validator;
		}


	}
}
