/*
 * Keeps a list of business entities, each built from a group together with its companies and
 * establishments, and a lazily created DevExpress bar lookup editor bound to that list. SetRange
 * rebuilds the list in place, so the editor's DataSource keeps referring to the same list object.
 * SetCurrent and GetCurrent translate between an entity id and the editor's value, which holds the
 * entity's codigo.
 */
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using Dalnovio.Common.Utils;

using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnovio.Framework.CoreApplication
{
    public class SessionEntidadeEmpresarialSingleton : SimpleSingleton<SessionEntidadeEmpresarialSingleton>
    {
        private List<SessionEntidadeEmpresarialEntity> _EntidadesEmpresariais { get; set; }
        /// <summary>
        /// Created on first read, so it never returns null; SetRange clears and refills this same
        /// instance instead of assigning a new one.
        /// </summary>
        public List<SessionEntidadeEmpresarialEntity> EntidadesEmpresariais
        {
            get
            {
                if (_EntidadesEmpresariais == null)
                {
                    _EntidadesEmpresariais = new List<SessionEntidadeEmpresarialEntity>();
                }

                return _EntidadesEmpresariais;
            }
        }
        private DevExpress.XtraBars.BarEditItem _LookupEdit { get; set; }
        private RepositoryItemLookUpEdit RepositoryComboBox { get; set; }
        /// <summary>
        /// Built once on first access; RepositoryComboBox is set only here, so it stays null until
        /// this getter runs.
        /// </summary>
        public BarEditItem LookupEdit
        {
            get
            {
                if (_LookupEdit == null)
                {
                    _LookupEdit = new BarEditItem();
                    RepositoryComboBox = new RepositoryItemLookUpEdit();

                    _LookupEdit.Edit = RepositoryComboBox as RepositoryItem;
                    _LookupEdit.EditWidth = 200;
                    _LookupEdit.Edit.NullText = "Selecione...";

                    // Key, display and value all use codigo, so EditValue holds a code string
                    // rather than the Guid id.
                    RepositoryComboBox.KeyMember = "codigo";
                    RepositoryComboBox.DisplayMember = "codigo";
                    RepositoryComboBox.ValueMember = "codigo";
                    RepositoryComboBox.ShowFooter = false;
                    RepositoryComboBox.PopupSizeable = false;
                    RepositoryComboBox.PopupFormMinSize = new System.Drawing.Size(400, 200);
                    RepositoryComboBox.DataSource = EntidadesEmpresariais;

                    RepositoryComboBox.Columns.Clear();
                    RepositoryComboBox.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("codigo", "Código"));
                    RepositoryComboBox.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("descricao", "Descrição"));
                }

                return _LookupEdit;
            }
        }

        public void SetCurrent(Guid? a_id_entidade_empresarial)
        {
            // With id null or absent from the list, the selection is cleared; for example, calling
            // it right after SetRange(null, …) always clears it.
            if (a_id_entidade_empresarial.HasValue && EntidadesEmpresariais.Exists(x => x.id == a_id_entidade_empresarial))
            {
                // First finds a match because Exists has just confirmed one; if several entities
                // share the id, the earliest wins.
                LookupEdit.EditValue = EntidadesEmpresariais.Where(x => x.id == a_id_entidade_empresarial).First().codigo;
            }
            else
            {
                LookupEdit.EditValue = null;
            }
        }

        public SessionEntidadeEmpresarialEntity GetCurrent()
        {
            // Reading LookupEdit here builds the editor if it does not exist yet.
            if (LookupEdit.EditValue != null)
            {
                // Matches on the code text; if the selected code is no longer in the list, for
                // example after SetRange replaced its contents, First throws
                // InvalidOperationException.
                return EntidadesEmpresariais.Where(x => x.codigo == LookupEdit.EditValue.ToString()).First();
            }
            else
            {
                return null;
            }
        }

        public void SetRange(List<SessionGrupoEmpresarialEntity> a_list_grupo, List<SessionEmpresaEntity> a_list_empresas, List<SessionEstabelecimentoEntity> a_list_estabelecimentos)
        {
            // Cleared before the null check, so a null group list leaves an empty list.
            EntidadesEmpresariais.Clear();

            if (a_list_grupo == null)
            {
                return;
            }

            foreach (SessionGrupoEmpresarialEntity Item in a_list_grupo)
            {
                // For group G whose companies are E1 and E2, this collects E1 and E2, then every
                // establishment whose empresa is E1 or E2.
                var a_empresas = a_list_empresas.Where(e => e.grupoempresarial == Item.grupoempresarial).ToList();
                var a_empresas_id = a_empresas.Select(emp => emp.empresa).ToList();
                var a_estabelecimentos = a_list_estabelecimentos.Where(est => a_empresas_id.Contains(est.empresa)).ToList();

                // The entity's id is the group's grupoempresarial, so SetCurrent must be given a
                // group id.
                EntidadesEmpresariais.Add(new SessionEntidadeEmpresarialEntity()
                {
                    id = Item.grupoempresarial,
                    codigo = Item.codigo,
                    descricao = Item.descricao,
                    empresas = a_empresas,
                    estabelecimentos = a_estabelecimentos
                });
            }
        }
    }
}
