-- Tables of schema locacoes: those the entity classes map (columns typed as their properties) and
-- those the given SQL reads (columns as that SQL names them).

CREATE TABLE locacoes.arquivos_contratos (
    arquivo_contrato_id uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    nome_arquivo text,
    dados bytea
);

CREATE TABLE locacoes.arquivos_propostas (
    arquivo_proposta_id uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    nome_arquivo text,
    dados bytea
);

CREATE TABLE locacoes.categoriasareasnegocio (
    categoriaareanegocio uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    codigo text,
    descricao text
);

CREATE TABLE locacoes.clientesareasnegocios (
    clienteareanegocio uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    cliente uuid NOT NULL,
    areanegocio uuid NOT NULL,
    lastupdate timestamp
);

CREATE TABLE locacoes.compensacaopecassemelhantes (
    compensacaopeca uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    produtocompensado uuid NOT NULL,
    produtocompensador uuid NOT NULL,
    documentoretorno_id uuid NOT NULL,
    quantidade float8 NOT NULL
);

CREATE TABLE locacoes.diasisencao (
    contrato_id uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    dias_envio int4 NOT NULL,
    dias_retorno int4 NOT NULL
);

CREATE TABLE locacoes.documentosenvio (
    documentoenvio uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    codigo int4 NOT NULL,
    contrato_id uuid NOT NULL,
    dataenvio timestamp NOT NULL,
    datacobranca timestamp NOT NULL,
    lastupdate timestamp NOT NULL,
    observacao text,
    nota_remessa text,
    conferente_cliente text,
    conferente_empresa text,
    motorista text,
    placa text,
    ajudante_empresa int4 NOT NULL,
    ajudante_cliente int4 NOT NULL,
    transportadora text,
    inicio_hora timestamp NOT NULL,
    termino_hora timestamp NOT NULL,
    uf text,
    municipio_id text,
    envio_efetivado bool NOT NULL
);

CREATE TABLE locacoes.documentosretorno (
    documentoretorno uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    codigo int4 NOT NULL,
    contrato_id uuid NOT NULL,
    dataretorno timestamp NOT NULL,
    datafimcobranca timestamp,
    lastupdate timestamp NOT NULL,
    observacao text,
    pendencia bool NOT NULL,
    nota_retorno text,
    conferente_empresa text,
    conferente_cliente text,
    motorista text,
    placa text,
    ajudante_empresa int4 NOT NULL,
    ajudante_cliente int4 NOT NULL,
    transportadora text,
    inicio_hora timestamp,
    termino_hora timestamp,
    uf text,
    municipio_id text,
    efetivado bool NOT NULL
);

CREATE TABLE locacoes.enviosprodutos (
    envioproduto uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    documentoenvio_id uuid NOT NULL,
    produto_id uuid NOT NULL,
    quantidade float8 NOT NULL,
    data_envio timestamp NOT NULL,
    estoque_origem_id uuid NOT NULL,
    documentoitem_id uuid NOT NULL
);

CREATE TABLE locacoes.estabelecimentos_emitentes_padrao (
    id uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    estabelecimento uuid NOT NULL,
    emitente uuid NOT NULL
);

CREATE TABLE locacoes.etapasprojeto (
    etapaprojeto uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    titulo text,
    descricao text,
    valor text,
    ordem int4 NOT NULL,
    documento uuid NOT NULL,
    etapapai_id uuid
);

CREATE TABLE locacoes.gestao_avarias_itens (
    gestao_avaria_item uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    gestao_avaria uuid NOT NULL,
    itemfaturamento uuid NOT NULL,
    quantidade numeric NOT NULL,
    valor_unitario numeric NOT NULL,
    lastupdate timestamp NOT NULL
);

CREATE TABLE locacoes.grupo_ativos_estabelecimentos (
    id uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    codigo text,
    descricao text
);

CREATE TABLE locacoes.grupo_ativos_estabelecimentos_itens (
    id uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    grupo_ativo_estabelecimento uuid NOT NULL,
    estabelecimento uuid NOT NULL,
    lastupdate timestamp
);

CREATE TABLE locacoes.gruposdeestoques (
    grupodeestoque uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    codigo text,
    descricao text
);

CREATE TABLE locacoes.gruposdeestoqueslocaisdeestoques (
    grupodeestoque uuid,
    localdeestoque uuid
);

CREATE TABLE locacoes.imagens_complementos (
    imagem_complemento_id uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    descricao text,
    dados bytea
);

CREATE TABLE locacoes.indenizacaoretorno (
    indenizacaoretorno uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    retornoproduto_id uuid NOT NULL,
    total float8 NOT NULL,
    desconto float8 NOT NULL
);

CREATE TABLE locacoes.lancamentomultiploativos (
    id uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    tipo_id uuid,
    grupoempresarial_id uuid,
    produto uuid,
    endereco_id uuid,
    localdeestoque uuid,
    observacao text,
    quantidadeitens int4 NOT NULL,
    nota_fiscal text,
    origem text,
    data_aquisicao timestamp,
    precocompra numeric NOT NULL,
    estabelecimento uuid,
    processado bool NOT NULL,
    lastupdate timestamp
);

CREATE TABLE locacoes.lancamentomultiploativositens (
    id uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    numero_serie text,
    lancamentomultiploativo uuid NOT NULL
);

CREATE TABLE locacoes.locacoesativos (
    locacaoativo uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    endereco_id uuid,
    objetoservicobase_id uuid NOT NULL,
    cliente_id uuid NOT NULL,
    pessoafisica_id uuid,
    contrato_id uuid,
    data_cadastro timestamp NOT NULL,
    situacao int4 NOT NULL
);

CREATE TABLE locacoes.modalidadesdepagamento (
    modalidadedepagamento uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    codigo text,
    descricao text,
    grupoempresarial uuid NOT NULL
);

CREATE TABLE locacoes.motivosdanos (
    motivodano uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    descricao text
);

CREATE TABLE locacoes.pedidos_itens_montagem (
    item_montagem uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    documentoitem uuid,
    contrato uuid
);

CREATE TABLE locacoes.pedidos_itens_montagem_equipamentos (
    item_montagem_equipamento uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    item_montagem uuid NOT NULL,
    objetoservicobase_id uuid NOT NULL,
    itemcontrato uuid NOT NULL
);

CREATE TABLE locacoes.pedidos_itens_montagem_propostasitenscontratos (
    id_item_montagem uuid,
    id_propostaitemcontrato uuid
);

CREATE TABLE locacoes.pedidos_itens_parcelas (
    pedido_item_parcela uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    vencimento timestamp NOT NULL,
    valor numeric NOT NULL,
    documento uuid NOT NULL
);

CREATE TABLE locacoes.retornoproduto (
    retornoproduto uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    documentoretorno_id uuid NOT NULL,
    produto_id uuid NOT NULL,
    quantidade float8 NOT NULL,
    dataretorno timestamp,
    inutilizado bool NOT NULL,
    troca_peca bool NOT NULL,
    transformacao bool NOT NULL,
    qtd_perda float8 NOT NULL,
    cobra_manutencao bool NOT NULL,
    documentoitem_id uuid NOT NULL,
    motivodano_id uuid,
    estoque_destino_id uuid NOT NULL
);

CREATE TABLE locacoes.retornoprodutotrocapeca (
    retornoprodutotrocapeca uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    retornoproduto_id uuid NOT NULL,
    produto_id uuid NOT NULL,
    componente_id uuid NOT NULL,
    quantidade int4 NOT NULL
);

CREATE TABLE locacoes.tabelas_de_precos_itens_produtos (
    id uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    id_tabela_preco_de_entrega_item uuid NOT NULL,
    id_catalogo_de_oferta uuid NOT NULL,
    id_oferta uuid NOT NULL,
    id_item_de_faturamento uuid NOT NULL,
    lastupdate timestamp NOT NULL,
    valor_frete numeric NOT NULL
);

CREATE TABLE locacoes.tabelas_de_precos_versoes (
    id uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    id_tabela_de_preco uuid NOT NULL,
    vigencia timestamp NOT NULL,
    aumento numeric NOT NULL,
    reajustar_existentes bool NOT NULL
);

CREATE TABLE locacoes.trocaprestadores (
    trocaprestador uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    contratoanterior uuid NOT NULL,
    novocontrato uuid NOT NULL,
    dataretirada timestamp NOT NULL,
    datanovaentrega timestamp NOT NULL,
    usuario uuid NOT NULL,
    datacriacao timestamp NOT NULL
);
