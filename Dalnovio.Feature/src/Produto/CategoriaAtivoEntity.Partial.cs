/*
 * Converts an asset category into create, update and delete requests. Create and update copy the
 * same fields and send the parent category as text, which is empty for a root category. Deletion
 * sends only the key.
 */
namespace Dalnovio.Feature.Produto
{
    public partial class CategoriaAtivoEntity
    {
        public CategoriaAtivoNovoAPI ParserToCategoriaAtivoNovoAPI()
        {
            // Enum fields go out as their underlying integers, so renumbering IntegradoComContabil
            // or TipoCategoriaAtivo changes what is sent.
            var result = new CategoriaAtivoNovoAPI()
            {
                idcategoriaativo = this.tipoobjetoservico.ToString(),
                codigo = this.codigo,
                descricao = this.descricao,
                bloqueado = this.bloqueado,
                integradocomcontabil = (int)this.integradocomcontabil,
                tipo = (int)this.tipo,
                usamodelo = this.usamodelo,
                usagarantia = this.usagarantia,
                usanumeroserie = this.usanumeroserie,
                categoriaativo_pai = this.tipoobjetoservico_pai.ToString(),                
            };

            return result;
        }
        public CategoriaAtivoAlterarAPI ParserToCategoriaAtivoAlterarAPI()
        {
            var result = new CategoriaAtivoAlterarAPI()
            {
                idcategoriaativo = this.tipoobjetoservico.ToString(),
                codigo = this.codigo,
                descricao = this.descricao,
                bloqueado = this.bloqueado,
                integradocomcontabil = (int)this.integradocomcontabil,
                tipo = (int)this.tipo,
                usamodelo = this.usamodelo,
                usagarantia = this.usagarantia,
                usanumeroserie = this.usanumeroserie,
                categoriaativo_pai = this.tipoobjetoservico_pai.ToString(),
            };

            return result;
        }
        /// <summary>
        /// Only the category key is needed to delete.
        /// </summary>
        public CategoriaAtivoExcluirAPI ParserToCategoriaAtivoExcluirAPI()
        {
            var result = new CategoriaAtivoExcluirAPI()
            {
                idcategoriaativo = this.tipoobjetoservico.ToString()
            };
            return result;
        }
    }
}
