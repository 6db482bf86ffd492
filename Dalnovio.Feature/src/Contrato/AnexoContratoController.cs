/*
 * Persists contract attachments directly through Entity Framework sets rather than through an API
 * model. Insert creates a DocumentoGedEntity holding the file bytes and an AnexosModulosEntity
 * that points at it through a shared new Guid. Update and Delete fetch both rows by the
 * documentoged and anexomodulo keys on the incoming AnexoContratoEntity. Each entity type has its
 * own YodaRepository and DbSet, so every method issues two SaveChanges calls, one per repository.
 * Each method returns an OK/Sucesso result whenever no exception escapes.
 */
using System;
using System.Collections.Generic;

using Dalnovio.API;

using Dalnovio.Feature.Contrato;
using System.Data.Entity;
using Dalnovio.Common.Utils;
using Dalnovio.Common.Database;
using Dalnovio.Framework.Yoda;
using Dalnovio.Feature.Produto;
using Dalnovio.Feature.Participante;

namespace Dalnovio.Feature.Contrato
{
    public class AnexoContratoController : YodaController<AnexoContratoEntity>
    {
        public APIResultSet Insert(AnexoContratoEntity a_entity)
        {
            using (APIController apiController = new APIController())
            {
                YodaRepository<DocumentoGedEntity> ytDocumentoGed = new YodaRepository<DocumentoGedEntity>(false);
                YodaRepository<AnexosModulosEntity> ytAnexoModulo = new YodaRepository<AnexosModulosEntity>(false);

                DbSet<DocumentoGedEntity> dsDocumentoGed = ytDocumentoGed.Set<DocumentoGedEntity>();
                DbSet<AnexosModulosEntity> dsAnexoModulo = ytAnexoModulo.Set<AnexosModulosEntity>();

                DocumentoGedEntity docGedEntity = new DocumentoGedEntity();
                AnexosModulosEntity anexoModuloEntity = new AnexosModulosEntity();

                // The same Guid becomes the document's key and the anexo's documentoged, which is
                // what ties the two rows together.
                var DocGedID = Guid.NewGuid();
                docGedEntity.documentoged = DocGedID;
                docGedEntity.nome = a_entity.arquivo;
                docGedEntity.documento = a_entity.documento;
                // New documents start at versao 1, with tenant fixed to "1" and the local server
                // time.
                docGedEntity.versao = 1;
                docGedEntity.tenant = "1";
                docGedEntity.data = DateTime.Now;

                dsDocumentoGed.Add(docGedEntity);

                anexoModuloEntity.documentoged = DocGedID;
                anexoModuloEntity.anexomodulo = Guid.NewGuid();
                // modulodoanexo is fixed to 1 here. The record the attachment belongs to comes
                // from id_modulodoanexo on the input.
                anexoModuloEntity.modulodoanexo = 1;
                anexoModuloEntity.descricao = a_entity.descricao;
                anexoModuloEntity.tipo = a_entity.tipo;
                anexoModuloEntity.arquivo = a_entity.arquivo;
                anexoModuloEntity.id_modulodoanexo = a_entity.id_modulodoanexo;

                dsAnexoModulo.Add(anexoModuloEntity);

                // The document is saved before the anexo that references it. If the second save
                // throws, the first has already been written.
                ytDocumentoGed.SaveChanges();
                ytAnexoModulo.SaveChanges();

                APIResultSet arsAnexoContrato = new APIResultSet {Codigo = "OK", Mensagem = "Sucesso"};
                return arsAnexoContrato;
            }
        }

        public APIResultSet Update(AnexoContratoEntity a_entity)
        {
            using (APIController apiController = new APIController())
            {
                YodaRepository<DocumentoGedEntity> ytDocumentoGed = new YodaRepository<DocumentoGedEntity>(false);
                YodaRepository<AnexosModulosEntity> ytAnexoModulo = new YodaRepository<AnexosModulosEntity>(false);

                DbSet<DocumentoGedEntity> dsDocumentoGed = ytDocumentoGed.Set<DocumentoGedEntity>();
                DbSet<AnexosModulosEntity> dsAnexoModulo = ytAnexoModulo.Set<AnexosModulosEntity>();

                DocumentoGedEntity docGedEntity = ytDocumentoGed.RetriveOne(x=> x.documentoged == a_entity.documentoged);
                AnexosModulosEntity anexoModuloEntity = ytAnexoModulo.RetriveOne(x => x.anexomodulo == a_entity.anexomodulo);
                // File name and bytes are replaced only when new content arrives, so an edit that
                // changes just the description keeps the stored file. The anexo's descricao, tipo
                // and arquivo are overwritten every time.
                if(a_entity.documento != null)
                {
                    docGedEntity.nome = a_entity.arquivo;
                    docGedEntity.documento = a_entity.documento;
                }
                
                anexoModuloEntity.descricao = a_entity.descricao;
                anexoModuloEntity.tipo = a_entity.tipo;
                anexoModuloEntity.arquivo = a_entity.arquivo;

                ytDocumentoGed.SaveChanges();
                ytAnexoModulo.SaveChanges();

                APIResultSet arsAnexoContrato = new APIResultSet { Codigo = "OK", Mensagem = "Sucesso" };
                return arsAnexoContrato;
            }
        }

        public APIResultSet Delete(AnexoContratoEntity a_entity)
        {
            using (APIController apiController = new APIController())
            {
                YodaRepository<DocumentoGedEntity> ytDocumentoGed = new YodaRepository<DocumentoGedEntity>(false);
                YodaRepository<AnexosModulosEntity> ytAnexoModulo = new YodaRepository<AnexosModulosEntity>(false);

                DbSet<DocumentoGedEntity> dsDocumentoGed = ytDocumentoGed.Set<DocumentoGedEntity>();
                DbSet<AnexosModulosEntity> dsAnexoModulo = ytAnexoModulo.Set<AnexosModulosEntity>();

                DocumentoGedEntity docGedEntity = ytDocumentoGed.RetriveOne(x => x.documentoged == a_entity.documentoged);
                AnexosModulosEntity anexoModuloEntity = ytAnexoModulo.RetriveOne(x => x.anexomodulo == a_entity.anexomodulo);

                // This is the reverse of Insert: the anexo is removed and saved before the
                // document it points to.
                dsAnexoModulo.Remove(anexoModuloEntity);
                dsDocumentoGed.Remove(docGedEntity);

                ytAnexoModulo.SaveChanges();
                ytDocumentoGed.SaveChanges();

                APIResultSet arsAnexoContrato = new APIResultSet { Codigo = "OK", Mensagem = "Sucesso" };
                return arsAnexoContrato;
            }
        }
    }
}
