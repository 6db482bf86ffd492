-- Tables of schema servicos: those the entity classes map (columns typed as their properties) and
-- those the given SQL reads (columns as that SQL names them).

CREATE TABLE servicos.atendimentos (
    atendimento uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    numeroprotocolo text
);

CREATE TABLE servicos.ativo_atributo_manut (
    atributo_manutencao uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    id_atributo uuid NOT NULL,
    id_componente uuid NOT NULL,
    acao int4 NOT NULL,
    id_componente_novo uuid,
    descricao text,
    ordemservicoobjetoservico uuid NOT NULL,
    lastupdate timestamp
);

CREATE TABLE servicos.catalogosdeofertas (
    catalogodeoferta uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    codigo text,
    descricao text,
    id_grupoempresarial uuid,
    catalogodeoferta_pai uuid,
    tipo int4 NOT NULL,
    categoriadeproduto uuid
);

CREATE TABLE servicos.componentes (
    componente uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    id_grupoempresarial uuid NOT NULL,
    grupodecomponente uuid NOT NULL,
    catalogooferta uuid,
    id_item uuid,
    codigo text,
    descricao text
);

CREATE TABLE servicos.custosoperacionais (
    custooperacional uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    estabelecimento uuid NOT NULL,
    numero text,
    descricao text,
    datareferencia timestamp NOT NULL,
    ordemservico uuid,
    situacao int4 NOT NULL,
    objetoservicobase uuid NOT NULL,
    servicotecnico uuid,
    quantidade numeric NOT NULL,
    valor float8 NOT NULL,
    data timestamp
);

CREATE TABLE servicos.gruposdecomponentes (
    grupodecomponente uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    codigo text,
    descricao text,
    id_grupoempresarial uuid NOT NULL
);

CREATE TABLE servicos.movimentos (
    movimento uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    codigo text,
    datahora_criacao timestamp NOT NULL,
    situacao int4 NOT NULL,
    localdeestoque_origem uuid NOT NULL,
    localdeestoque_destino uuid,
    estabelecimento_origem uuid,
    estabelecimento_destino uuid
);

CREATE TABLE servicos.movimentositens (
    movimentoitem uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    movimento uuid NOT NULL,
    lastupdate timestamp NOT NULL,
    produto uuid NOT NULL,
    objetoservicobase uuid
);

CREATE TABLE servicos.movimentosveiculos (
    movimentoveiculo uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    veiculo uuid NOT NULL,
    data timestamp NOT NULL,
    sinal int4 NOT NULL,
    viagem uuid,
    usuario uuid NOT NULL
);

CREATE TABLE servicos.objetosservicos (
    objetoservico uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    tipo_id uuid,
    grupoempresarial_id uuid,
    produto uuid,
    endereco_id uuid,
    codigo text,
    numero_serie text,
    precocompra numeric NOT NULL,
    observacao text,
    objetoservicobase uuid NOT NULL,
    detentor_id uuid,
    proprietario_id uuid,
    pessoafisica_id uuid,
    data_cadastro timestamp NOT NULL,
    id_contrato uuid,
    situacao int4 NOT NULL
);

CREATE TABLE servicos.objetosservicosbase (
    objetoservicobase uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    codigo text,
    numero_serie text,
    produto uuid,
    estabelecimento uuid,
    localdeestoque uuid,
    situacao int4
);

CREATE TABLE servicos.ordensservicos (
    ordemservico uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    numero text,
    situacao int4,
    negocio_id uuid,
    contrato_id uuid,
    estabelecimento_id uuid,
    os_categoria uuid,
    os_virtual bool
);

CREATE TABLE servicos.ordensservicos_categorias (
    os_categoria uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    descricao text,
    tipo int4 NOT NULL,
    layout int8,
    layout_duasvias int8
);

CREATE TABLE servicos.ordensservicos_docfis (
    ordemservico_id uuid,
    docfis_id uuid
);

CREATE TABLE servicos.ordensservicositens (
    ordemservicoitem uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    servicotecnico uuid NOT NULL,
    ordemservico uuid NOT NULL,
    valortotal numeric NOT NULL,
    ordemservicoobjetoservico uuid NOT NULL,
    lastupdate timestamp NOT NULL
);

CREATE TABLE servicos.ordensservicosobjetosservicos (
    ordemservicoobjetoservico uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    ordemservico_id uuid NOT NULL,
    produto_id uuid,
    objetoservicobase_id uuid,
    objetoservicobasearetirar_id uuid,
    lastupdate timestamp NOT NULL,
    ordemservicoobjetoservico_origem uuid,
    situacao_entregaretirada int4 NOT NULL,
    valor_frete numeric,
    complementado bool NOT NULL,
    observacao text,
    cobrar_reenvio bool,
    objetoservico_id uuid,
    propostaitemcontrato_id uuid,
    id_docfis_retorno_associada uuid
);

CREATE TABLE servicos.servicos (
    id uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    classificacaofinanceira uuid,
    produto uuid,
    servico text,
    descricao text,
    valor numeric,
    geracobranca int4 NOT NULL
);

CREATE TABLE servicos.servicoscatalogo (
    servicocatalogo uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    codigo text,
    descricao text,
    id_grupo uuid,
    catalogooferta uuid,
    tipo int4 NOT NULL,
    id_item uuid,
    produto uuid
);

CREATE TABLE servicos.servicoscatalogoitens (
    servicocatalogoitem uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    servicocatalogo uuid NOT NULL,
    itemfaturamento uuid NOT NULL,
    quantidade numeric NOT NULL,
    valorbase numeric NOT NULL,
    finalidade int4 NOT NULL
);

CREATE TABLE servicos.servicostecnicos (
    servicotecnico uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    codigo text,
    descricao text,
    valor float8 NOT NULL,
    tiposervico uuid,
    servicovinculado uuid,
    padrao_proposta bool NOT NULL,
    id_grupoempresarial uuid
);

CREATE TABLE servicos.tiposobjetosservicos (
    tipoobjetoservico uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    codigo text,
    descricao text,
    bloqueado bool NOT NULL,
    integradocomcontabil int4 NOT NULL,
    tipo int4 NOT NULL,
    usamodelo bool NOT NULL,
    usagarantia bool NOT NULL,
    usanumeroserie bool NOT NULL,
    categoriadeproduto uuid,
    tipoobjetoservico_pai uuid
);

CREATE TABLE servicos.tiposservicos (
    tiposervico uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    codigo text,
    descricao text
);

CREATE TABLE servicos.viagens (
    viagem uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    tipoviagem int4
);

CREATE TABLE servicos.viagensequipe (
    viagemequipe uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    viagem_id uuid NOT NULL,
    pessoa_id uuid NOT NULL,
    motorista bool NOT NULL,
    lastupdate timestamp NOT NULL
);

CREATE TABLE servicos.viagensobjetosservicosbase (
    viagemobjetoservicobase uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    viagem uuid NOT NULL,
    produto uuid NOT NULL,
    objetoservicobase uuid,
    viagem_retirada bool NOT NULL,
    observacao text,
    lastupdate timestamp NOT NULL,
    ordemservico_id uuid,
    reagendado bool NOT NULL
);

CREATE TABLE servicos.viagensordensservicos (
    viagemordemservico uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    viagem_id uuid NOT NULL,
    ordemservico_id uuid NOT NULL,
    reagendado bool NOT NULL,
    lastupdate timestamp NOT NULL
);
