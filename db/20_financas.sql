-- Tables of schema financas: those the entity classes map (columns typed as their properties) and
-- those the given SQL reads (columns as that SQL names them).

CREATE TABLE financas.alteracoescontratos (
    alteracaocontrato uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    itemcontrato uuid,
    tipo int4,
    status int4
);

CREATE TABLE financas.baixas (
    id_titulo uuid,
    data timestamp
);

CREATE TABLE financas.bandeirascartoes (
    bandeiracartao uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    codigo text
);

CREATE TABLE financas.classificacoesfinanceiras (
    classificacaofinanceira uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    codigo text,
    descricao text,
    paiid uuid NOT NULL,
    grupoempresarial uuid NOT NULL
);

CREATE TABLE financas.contas (
    conta uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    codigo text,
    nome text,
    banco uuid,
    estabelecimento uuid
);

CREATE TABLE financas.contratos (
    contrato uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    codigo text,
    descricao text,
    estabelecimento uuid NOT NULL,
    conta uuid NOT NULL,
    datainicial timestamp NOT NULL,
    cancelado bool NOT NULL,
    participante uuid NOT NULL,
    pessoafisica uuid,
    perfilcontrato char(1),
    tipocontrato int4 NOT NULL,
    telefones text,
    usa_aditivo bool NOT NULL,
    pedido_id uuid NOT NULL,
    id_proposta uuid
);

CREATE TABLE financas.emailscontratos (
    emailcontrato uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    email text,
    cpf text,
    nome text,
    contrato uuid NOT NULL,
    responsavel bool NOT NULL,
    tipo_contato int4 NOT NULL
);

CREATE TABLE financas.emailsnegocios (
    emailnegocio uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    email text,
    cpf text,
    nome text,
    documento uuid NOT NULL,
    responsavel bool NOT NULL,
    tipo_contato int4 NOT NULL
);

CREATE TABLE financas.informacoescartoes (
    informacaocartao uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    tipooperacaocartao int4 NOT NULL,
    bandeiracartao uuid,
    meioeletronico uuid,
    operadoracartao uuid,
    estabelecimento uuid NOT NULL,
    lastupdate timestamp NOT NULL
);

CREATE TABLE financas.itenscontratos (
    itemcontrato uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    contrato uuid NOT NULL,
    codigo text,
    quantidade float8 NOT NULL,
    lastupdate timestamp NOT NULL,
    observacao text,
    servico uuid NOT NULL,
    id_item_faturamento uuid,
    objetoservico_id uuid,
    valor numeric,
    cancelado bool,
    recorrente bool,
    processado bool,
    expedicao_locacao uuid,
    liberada_entrega_parcial bool,
    data_previsao_locacao timestamp
);

CREATE TABLE financas.layoutscobrancas (
    layoutcobranca uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    nome text,
    layoutrelatorio int8 NOT NULL,
    implementacao int2 NOT NULL,
    banco uuid NOT NULL,
    lastupdate timestamp NOT NULL
);

CREATE TABLE financas.meioseletronicoscartoes (
    meioeletronicocartao uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    codigo text
);

CREATE TABLE financas.modeloscontratos (
    modelocontrato uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    codigo text,
    descricao text
);

CREATE TABLE financas.naturezasitensmodeloscontratos (
    naturezaitemmodcontrato uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    modelocontrato uuid NOT NULL,
    geratituloprocessamento bool NOT NULL
);

CREATE TABLE financas.ocorrenciascontratos (
    ocorrenciacontrato uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    itemcontrato uuid NOT NULL,
    processamentocontrato uuid,
    tipo int4 NOT NULL,
    ndias int2 NOT NULL,
    valor numeric NOT NULL,
    observacao text,
    data timestamp NOT NULL,
    mes int4 NOT NULL,
    ano int4 NOT NULL
);

CREATE TABLE financas.operadorascartoes (
    operadoracartao uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    codigo text
);

CREATE TABLE financas.projetos (
    projeto uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    cliente_id uuid,
    estabelecimento_id uuid,
    endereco_id uuid,
    bloqueado bool NOT NULL,
    projetopai uuid,
    codigo text,
    nome text,
    localdeestoque_id uuid
);

CREATE TABLE financas.rateiospadrao (
    rateiopadrao uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    nome text,
    grupoempresarial uuid NOT NULL,
    lastupdate timestamp
);

CREATE TABLE financas.tiposanexoscontratos (
    tipoanexocontrato uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    codigo int4 NOT NULL,
    descricao text,
    libera_envio bool NOT NULL,
    id_grupoempresarial uuid
);

CREATE TABLE financas.titulos (
    id uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    numero text,
    vencimento timestamp NOT NULL,
    id_formapagamento uuid,
    valor float8 NOT NULL,
    informacaocartao uuid,
    documentocartao text,
    autorizacaocartao text,
    situacao int4 NOT NULL,
    id_pessoa uuid NOT NULL,
    id_docfis uuid,
    contratos text,
    sinal int4,
    id_renegociacao_gerada uuid
);
