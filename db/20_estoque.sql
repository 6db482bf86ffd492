-- Tables of schema estoque: those the entity classes map (columns typed as their properties) and
-- those the given SQL reads (columns as that SQL names them).

CREATE TABLE estoque.ativos_atributos (
    ativoatributo uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    objetoservico uuid NOT NULL,
    id_atributo uuid NOT NULL,
    id_componente uuid,
    afirmacao bool NOT NULL,
    lastupdate timestamp NOT NULL
);

CREATE TABLE estoque.atributos (
    atributo uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    id_grupocomponente uuid,
    descricao text,
    id_produto uuid NOT NULL,
    id_grupoempresarial uuid,
    tipo int4 NOT NULL,
    obrigatorio bool NOT NULL,
    bloqueado bool NOT NULL
);

CREATE TABLE estoque.categoriasdeprodutos (
    categoriadeproduto uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    codigo text,
    descricao text,
    categoriasuperior uuid,
    locacao bool NOT NULL,
    completarcodigoproduto bool NOT NULL,
    sigla text,
    id_grupo_empresarial uuid
);

CREATE TABLE estoque.figurastributarias (
    figuratributaria uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    codigo text,
    descricao text
);

CREATE TABLE estoque.itens (
    id uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    produto uuid
);

CREATE TABLE estoque.locaisdeestoques (
    localdeestoque uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    codigo text,
    nome text,
    estabelecimento uuid NOT NULL,
    expedicao bool NOT NULL,
    enderecodiferente bool NOT NULL,
    tipo int4 NOT NULL
);

CREATE TABLE estoque.operacoes (
    operacao uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    codigo text,
    descricao text,
    sinal int4 NOT NULL,
    requisicao bool NOT NULL,
    objetivodaoperacao int4 NOT NULL
);

CREATE TABLE estoque.produtos (
    produto uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    codigo text,
    especificacao text,
    tipi text,
    categoriadeproduto uuid,
    figuratributaria uuid,
    unidadedemedida uuid,
    precovenda float8 NOT NULL,
    locacao bool NOT NULL,
    volume_pesobruto float8,
    volume_pesoliquido float8,
    valor_indenizacao float8,
    controlaativolocacao bool,
    especificacaotecnica text
);

CREATE TABLE estoque.produtosenderecos (
    produtoendereco uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    localdeestoque uuid NOT NULL,
    produto uuid NOT NULL,
    padrao bool,
    lastupdate timestamp NOT NULL
);

CREATE TABLE estoque.ra (
    ra uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    documento uuid,
    sinal int4,
    status int4
);

CREATE TABLE estoque.ra_historicos (
    ra_historico uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    ra uuid NOT NULL,
    data timestamp NOT NULL,
    origem int4 NOT NULL,
    usuario uuid NOT NULL,
    historico text,
    lastupdate timestamp NOT NULL
);

CREATE TABLE estoque.ra_itens (
    ra_item uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    ra uuid NOT NULL,
    item uuid NOT NULL,
    status int4 NOT NULL,
    lastupdate timestamp NOT NULL,
    localdeestoque uuid,
    quantidade_diferenca float8,
    unidade uuid NOT NULL,
    objetoservicobase uuid,
    ordemservicoobjetoservico uuid,
    volume int4,
    movimento uuid,
    painelmanutencao bool,
    valor_base float8,
    quantidade_requisitada float8,
    data_separado timestamp
);

CREATE TABLE estoque.ra_movimentos (
    ra_movimento uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    ra uuid NOT NULL,
    ra_item uuid NOT NULL,
    tipo int4 NOT NULL,
    quantidade_necessaria float8 NOT NULL,
    quantidade_apurada float8 NOT NULL,
    conferido bool NOT NULL,
    status int4 NOT NULL,
    lastupdate timestamp NOT NULL,
    localdeestoque uuid NOT NULL
);

CREATE TABLE estoque.unidades (
    unidade uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    codigo text,
    descricao text,
    decimais int2,
    id_grupo uuid
);

CREATE TABLE estoque.veiculos (
    veiculo uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    codigo text,
    placa text,
    renavam text,
    ano int4,
    modelo text,
    rntc text,
    empresa uuid NOT NULL
);

CREATE TABLE estoque.volumes (
    numero int8 PRIMARY KEY,
    totalizadordopedido text
);
