-- Tables of schema ns: those the entity classes map (columns typed as their properties) and
-- those the given SQL reads (columns as that SQL names them), including the ns.conjuntos*
-- tables the Yoda group filter reads.

CREATE TABLE ns.acessosperfisusuarios (
    acessoperfilusuario uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    sistema int4 NOT NULL,
    modulo int4 NOT NULL,
    acesso int4 NOT NULL,
    ativado bool NOT NULL,
    perfilusuario uuid NOT NULL,
    nome text
);

CREATE TABLE ns.anexosmodulos (
    anexomodulo uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    arquivo text,
    descricao text,
    modulodoanexo int4 NOT NULL,
    id_modulodoanexo uuid NOT NULL,
    documentoged uuid,
    tipo int4,
    lastupdate timestamp NOT NULL
);

CREATE TABLE ns.categoriaspessoasfisicas (
    categoriapessoafisica uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    codigo text,
    descricao text,
    id_grupoempresarial uuid
);

CREATE TABLE ns.cfop (
    id uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    cfop text,
    descricao text,
    tipo int4 NOT NULL
);

CREATE TABLE ns.cnaes (
    cnae text PRIMARY KEY,
    descricao text,
    cnaepai text
);

CREATE TABLE ns.configuracaoacessoapi (
    idusuario uuid,
    username text,
    password text,
    tenant int4
);

CREATE TABLE ns.configuracoes (
    configuracao uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    valor text,
    campo int4 NOT NULL,
    aplicacao int4 NOT NULL,
    lastupdate timestamp,
    grupoempresarial uuid
);

CREATE TABLE ns.configuracoesemails (
    configuracaoemail uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    usuario uuid NOT NULL,
    servidor text,
    porta int4 NOT NULL,
    autenticacao bool NOT NULL,
    metodocriptografia text,
    versaotls text,
    login text,
    senha text,
    nomeremetente text,
    emailremetente text,
    nome text
);

CREATE TABLE ns.configuracoeslabel (
    nome text PRIMARY KEY,
    valor text
);

CREATE TABLE ns.conjuntosclassificacoesparticipantes (
    conjunto uuid,
    registro uuid
);

CREATE TABLE ns.conjuntosclientes (
    conjunto uuid,
    registro uuid
);

CREATE TABLE ns.conjuntoscombustiveis (
    conjunto uuid,
    registro uuid
);

CREATE TABLE ns.conjuntosfichas (
    conjunto uuid,
    registro uuid
);

CREATE TABLE ns.conjuntosfornecedores (
    conjunto uuid,
    registro uuid
);

CREATE TABLE ns.conjuntosmodeloscontratos (
    conjunto uuid,
    registro uuid
);

CREATE TABLE ns.conjuntospessoasfisicas (
    conjunto uuid,
    registro uuid
);

CREATE TABLE ns.conjuntosprodutos (
    conjunto uuid,
    registro uuid
);

CREATE TABLE ns.conjuntosrepresentantescomerciais (
    conjunto uuid,
    registro uuid
);

CREATE TABLE ns.conjuntosrepresentantestecnicos (
    conjunto uuid,
    registro uuid
);

CREATE TABLE ns.conjuntosrubricas (
    conjunto uuid,
    registro uuid
);

CREATE TABLE ns.conjuntosservicos (
    conjunto uuid,
    registro uuid
);

CREATE TABLE ns.conjuntosservicosdecatalogos (
    conjunto uuid,
    registro uuid
);

CREATE TABLE ns.conjuntostecnicos (
    conjunto uuid,
    registro uuid
);

CREATE TABLE ns.conjuntostransportadoras (
    conjunto uuid,
    registro uuid
);

CREATE TABLE ns.conjuntosunidades (
    conjunto uuid,
    registro uuid
);

CREATE TABLE ns.conjuntosvendedores (
    conjunto uuid,
    registro uuid
);

CREATE TABLE ns.contaspadroes (
    id uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    id_estabelecimento uuid NOT NULL,
    id_conta uuid NOT NULL,
    lastupdate timestamp NOT NULL
);

CREATE TABLE ns.contatos (
    id uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    id_pessoa uuid,
    id_pessoafisica uuid,
    nome text,
    nascimento timestamp,
    cargo text,
    sexomasculino bool NOT NULL,
    observacao text,
    email text,
    primeironome text,
    sobrenome text,
    principal bool NOT NULL
);

CREATE TABLE ns.contatosemails (
    id uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    pessoa_id uuid,
    email text,
    recebe_pedido bool NOT NULL
);

CREATE TABLE ns.df_docfis (
    id uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    dataentradasaida timestamp NOT NULL,
    dataprevisao_entradasaida timestamp NOT NULL,
    emissao timestamp NOT NULL,
    situacao int2 NOT NULL,
    numero text,
    id_documento_vinculado uuid,
    contrato uuid,
    sinal int4,
    modelo text,
    valor numeric,
    cancelado bool,
    id_pessoa uuid,
    id_estabelecimento uuid,
    documento_operacao uuid,
    df_endereco_retirada uuid,
    df_endereco_entrega uuid,
    codmunic text,
    municdest text
);

CREATE TABLE ns.df_enderecos_retiradasentregas (
    df_endereco_retiradaentrega uuid PRIMARY KEY DEFAULT gen_random_uuid()
);

CREATE TABLE ns.df_linhas (
    df_linha uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    id_docfis uuid,
    idorigemlinha uuid
);

CREATE TABLE ns.df_logdocumentos (
    logdocumento uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    data timestamp NOT NULL,
    id_docfis uuid NOT NULL,
    acao text,
    mensagem text
);

CREATE TABLE ns.df_servicos (
    id_docfis uuid,
    titulo uuid,
    contrato uuid
);

CREATE TABLE ns.documentosged (
    documentoged uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    data timestamp NOT NULL,
    created_at timestamp NOT NULL,
    lastupdate timestamp NOT NULL,
    nome text,
    versao int4 NOT NULL,
    uuidarquivo text,
    mimetype text,
    cpfcnpj text,
    nomefantasiaempresa text,
    tenant text,
    created_by text,
    documento bytea
);

CREATE TABLE ns.documentositens (
    documentoitem uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    id_documento_associado uuid,
    linha_tipo int4,
    linha_object uuid,
    object_codigo text,
    object_descricao text,
    object_quantidade numeric,
    object_valor_frete numeric,
    object_unidade uuid,
    object_categoriaproduto uuid
);

CREATE TABLE ns.empresas (
    empresa uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    grupoempresarial uuid,
    codigo text,
    razaosocial text,
    tipoidentificacao int4 NOT NULL,
    raizcnpj text,
    ordemcnpj text,
    cpf text,
    cnae text,
    inicioexercicio timestamp,
    descricao text
);

CREATE TABLE ns.enderecos (
    endereco uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    id_pessoa uuid,
    id_pessoafisica uuid,
    id_proposta uuid,
    id_ordemservico uuid,
    tipologradouro text,
    logradouro text,
    numero text,
    complemento text,
    cep text,
    bairro text,
    tipoendereco int4,
    uf text,
    pais text,
    ibge text,
    cidade text,
    referencia text,
    enderecopadrao int4
);

CREATE TABLE ns.entidadesetiquetas (
    codigo int8 PRIMARY KEY,
    descricao text
);

CREATE TABLE ns.estabelecimentosconjuntos (
    estabelecimento uuid,
    conjunto uuid
);

CREATE TABLE ns.etiquetaslayouts (
    etiquetalayout uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    codigo text,
    descricao text,
    tipo int4 NOT NULL,
    finalidade int4 NOT NULL,
    id_relatorio int4 NOT NULL
);

CREATE TABLE ns.favoritos (
    id uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    id_group uuid NOT NULL,
    id_route uuid NOT NULL,
    lastupdate timestamp NOT NULL
);

CREATE TABLE ns.followups (
    followup uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    tipofollowup uuid NOT NULL,
    proposta uuid NOT NULL,
    usuario uuid NOT NULL,
    data timestamp NOT NULL,
    historico text
);

CREATE TABLE ns.formaspagamentos (
    formapagamento uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    codigo text,
    descricao text,
    tipo int4 NOT NULL,
    padrao bool NOT NULL,
    lastupdate timestamp
);

CREATE TABLE ns.gruposempresariais (
    grupoempresarial uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    codigo text,
    descricao text
);

CREATE TABLE ns.layoutsrelatorios (
    layoutrelatorio int4 PRIMARY KEY,
    nome text,
    folderid int4 NOT NULL,
    sistema int2 NOT NULL,
    add_id uuid,
    id_grupoempresarial uuid
);

CREATE TABLE ns.layoutsrelatoriosfoldersctl (
    layoutrelatoriofolder int4 PRIMARY KEY,
    nome text,
    modulo int4 NOT NULL,
    sistema int8 NOT NULL,
    nomemodulo text
);

CREATE TABLE ns.loginsativos (
    loginativo uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    usuario uuid,
    sistema varchar,
    maquina varchar,
    ultimaatualizacao timestamp DEFAULT now()
);

CREATE TABLE ns.module_field (
    id uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    id_module uuid NOT NULL,
    label text,
    descricao text,
    nome text,
    ordem int4 NOT NULL,
    obrigatorio bool NOT NULL,
    tipo text
);

CREATE TABLE ns.municipios (
    ibge text PRIMARY KEY,
    nome text,
    uf text
);

CREATE TABLE ns.paises (
    pais text PRIMARY KEY,
    nome text
);

CREATE TABLE ns.perfisusuario (
    perfilusuario uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    nome text,
    descricao text
);

CREATE TABLE ns.pessoas (
    id uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    pessoa text,
    nome text,
    nomefantasia text,
    qualificacao int4,
    identidade text,
    cpf text,
    cnpj text,
    chavecnpj text,
    orgaoemissor text,
    inscricaoestadual text,
    inscricaomunicipal text,
    email text,
    confirmacao_email text,
    mensagem_de_alerta text,
    observacao text,
    tiponegocio uuid,
    bloqueado bool NOT NULL,
    contratounificadonacobranca bool NOT NULL,
    nascimento timestamp,
    situacaopagamento int4,
    clienteativado int4
);

CREATE TABLE ns.pessoasfisicas (
    pessoafisica uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    codigo text,
    nome text,
    cpf text,
    sexo int4,
    email text,
    datanascimento timestamp,
    categoriapessoafisica uuid NOT NULL,
    usuario uuid,
    bloqueado bool NOT NULL,
    numerorg text,
    orgaoexpedidorrg text,
    observacao text,
    mensagem_de_alerta text,
    altura numeric,
    peso numeric,
    autorizacao text
);

CREATE TABLE ns.recentes (
    id uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    id_group uuid NOT NULL,
    id_route uuid NOT NULL,
    lastupdate timestamp NOT NULL
);

CREATE TABLE ns.series (
    serie uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    numero text,
    inicio int4 NOT NULL,
    fim int4 NOT NULL,
    proximo int4 NOT NULL,
    padrao int4 NOT NULL,
    estabelecimento uuid,
    tipodocumento int4 NOT NULL
);

CREATE TABLE ns.tabelas_precos_de_entregas (
    id uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    id_grupoempresarial uuid NOT NULL,
    codigo text,
    descricao text,
    lastupdate timestamp NOT NULL,
    id_cliente uuid,
    tipo int4 NOT NULL
);

CREATE TABLE ns.tabelas_precos_de_entregas_itens (
    id uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    id_tabela_preco_de_entrega uuid NOT NULL,
    descricao text,
    cep_inicial text,
    cep_final text,
    range int4 NOT NULL,
    lastupdate timestamp NOT NULL,
    valor numeric NOT NULL
);

CREATE TABLE ns.telefones (
    id uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    id_pessoa uuid,
    id_pessoafisica uuid,
    contato uuid,
    ddi text,
    ddd text,
    telefone text,
    chavetel text,
    ramal text,
    descricao text,
    tptelefone int4,
    ordemimportancia int4
);

CREATE TABLE ns.tipi (
    ncm text PRIMARY KEY,
    descricao text
);

CREATE TABLE ns.tiposfollowups (
    tipofollowup uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    codigo text,
    descricao text
);

CREATE TABLE ns.tiposlogradouros (
    tipologradouro text PRIMARY KEY,
    descricao text
);

CREATE TABLE ns.usuarios (
    usuario uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    login text,
    nome text,
    situacao int4 NOT NULL,
    senha text,
    ultimogrupo uuid,
    perfilusuario uuid NOT NULL,
    grupodeusuario uuid
);

CREATE TABLE ns.usuariosgruposfavoritos (
    id uuid,
    id_usuario uuid
);
