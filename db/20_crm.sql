-- Tables of schema crm: those the entity classes map (columns typed as their properties) and
-- those the given SQL reads (columns as that SQL names them).

CREATE TABLE crm.documenttemplate (
    documenttemplate uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    codigo text,
    descricao text,
    id_grupoempresarial uuid NOT NULL
);

CREATE TABLE crm.motivoscancelamentonegocio (
    motivocancelamento uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    descricao text,
    codigo text,
    id_grupoempresarial uuid
);

CREATE TABLE crm.negocios (
    documento uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    id_operacao uuid,
    id_contrato uuid,
    numero text,
    descricao text,
    dataemissao timestamp NOT NULL,
    datadonegocio timestamp NOT NULL,
    id_estabelecimento uuid NOT NULL,
    id_cliente uuid,
    id_tabela_de_preco uuid,
    id_tabeladepecocategoria uuid,
    estadofunil uuid,
    valordonegocio numeric NOT NULL,
    percentualdonegocio numeric NOT NULL,
    pessoafisica uuid,
    periodoentrega_retirada int4 NOT NULL,
    observacaodeentrega text,
    datadeentrega_retirada timestamp NOT NULL,
    valordeentrega numeric NOT NULL,
    processa_primeira_renovacao bool NOT NULL,
    id_tabela_preco_de_entrega uuid,
    tiponegocio int4 NOT NULL,
    processa_primeira_locacao bool NOT NULL,
    datavencimento timestamp,
    formapagamentoprimeiralocacao uuid,
    modelocontrato uuid,
    documento_origem uuid,
    lastupdate timestamp,
    os_virtual bool NOT NULL,
    vendedor_id uuid,
    data_validade timestamp,
    comissao_vendedor float8,
    desconto_total float8,
    complemento text,
    imprimir_produtos bool,
    projeto_id uuid,
    aditivo bool NOT NULL,
    historico bool NOT NULL,
    numero_contrato text,
    autorizacao_pendente bool,
    prazo_minimo_devolucao timestamp,
    arquivo_proposta_id uuid,
    imagem_complemento_id uuid,
    gerar_titulo_periodo bool,
    itens_variaveis bool NOT NULL,
    rascunho bool NOT NULL,
    modalidadedepagamento_texto text,
    estabelecimentosolicitante uuid,
    tiponegociopedido int4,
    diainicioreferencia int4,
    freteunitario bool,
    prazo_locacao int4,
    nome_obra text,
    created_by text,
    created_at timestamp,
    updated_by text,
    updated_at timestamp
);

CREATE TABLE crm.negociosoperacoes (
    proposta_operacao uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    codigo text,
    descricao text,
    id_operacao_pv uuid,
    id_operacao_retorno uuid,
    id_operacao_os uuid,
    gerarcontratoautorizado bool NOT NULL,
    tornarcampodescricaoobrigatorio bool NOT NULL,
    exigirresponsavellegal bool NOT NULL,
    utilizapaciente bool NOT NULL,
    complementacontrato bool NOT NULL,
    modelocontrato uuid,
    id_tabela_de_preco uuid,
    processa_primeira_renovacao bool NOT NULL,
    id_tabela_de_preco_entrega uuid,
    rateiopadrao uuid,
    formapagamentoservicosrecorrentes uuid,
    formapagamentoservicosnaorecorrentes uuid,
    processa_primeira_locacao bool NOT NULL,
    layout_os_saida int4,
    layout_os_retirada int4,
    id_templatedefault uuid,
    layout_fatura_locacao int4,
    usavencimentomodelocontrato bool NOT NULL,
    crianota bool NOT NULL,
    podegerarfaturatituloaberto bool NOT NULL,
    id_estabelecimento uuid,
    podesercomplementado bool NOT NULL,
    gerarprorataaocriarretirada bool NOT NULL,
    emitefaturalocacaoautomaticamente bool NOT NULL,
    utilizaformato_contratomesano bool NOT NULL,
    categoriaareanegocio uuid,
    informa_familia bool NOT NULL,
    usa_projeto bool NOT NULL,
    usa_aditivo bool NOT NULL,
    usa_entrega_parcial bool NOT NULL,
    usa_complemento bool NOT NULL,
    layout_impressao int4,
    layout_impressao_resumida int4,
    id_grupoempresarial uuid,
    gerar_titulo_periodo bool,
    gerar_itens_nao_recorrentes bool,
    configurar_item_como_variavel bool NOT NULL,
    calcular_frete_retirada bool NOT NULL,
    rateiopadraofrete uuid,
    usa_modalidadedepagamento_texto bool NOT NULL,
    usa_gestaoavaria bool NOT NULL,
    usa_itemmontagem bool NOT NULL,
    usainicioreferencia bool NOT NULL,
    diainicioreferencia int4 NOT NULL,
    usarecorrenciapropriaitenscontrato bool NOT NULL,
    usatrocaprestador bool NOT NULL,
    usatipovalor bool NOT NULL,
    usafreteporitem bool NOT NULL,
    usamodelocontrato bool NOT NULL,
    formaautorizacao int4 NOT NULL,
    usacobrancaminima bool NOT NULL,
    codigoservico uuid,
    rateiopadraoavaria uuid,
    rateioitemmontagem uuid,
    layout_impressao_af int4,
    layout_impressao_folha_rosto int4,
    usa_transf_equipamento bool NOT NULL,
    estabelecimento_responsavel_financeiro bool NOT NULL,
    venda_de_ativos bool,
    permite_desprocessar_pedido_faturado bool NOT NULL,
    cobranca_integral bool NOT NULL,
    layout_impressao_orcamento int4,
    layout_impressao_outros int4
);

CREATE TABLE crm.negociosoperacoesestados (
    negociooperacaoestado uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    negociooperacao uuid NOT NULL,
    nome text,
    ordem int4 NOT NULL,
    tipo int4 NOT NULL,
    tipodocumento int4 NOT NULL,
    percentualconclusao numeric NOT NULL
);

CREATE TABLE crm.negociospropostas (
    propostaopcao uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    documento uuid NOT NULL,
    id_cliente uuid,
    datacriacao timestamp NOT NULL,
    datadevalidade timestamp NOT NULL,
    numero text,
    usuariocriador uuid NOT NULL,
    status int4 NOT NULL,
    descricao text
);

CREATE TABLE crm.negociospropostas_objetosservicos (
    id uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    id_proposta uuid,
    id_objetoservico uuid,
    contrato uuid,
    itemcontrato uuid,
    id_item_faturamento uuid
);

CREATE TABLE crm.negociospropostascondicoespagamentos (
    propostacondicaopagamento uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    aprovada bool NOT NULL,
    sinal_data_vencimento timestamp NOT NULL,
    id_documento uuid NOT NULL,
    id_formapagamentoservicorecorrente uuid NOT NULL,
    lastupdate timestamp NOT NULL,
    valor numeric NOT NULL
);

CREATE TABLE crm.negociospropostasitenscontratos (
    propostaitemcontrato uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    id_documento uuid NOT NULL,
    linha_id uuid NOT NULL,
    item_id uuid,
    item_owner uuid,
    item_quantidade numeric NOT NULL,
    item_valorunitario numeric NOT NULL,
    item_desconto numeric NOT NULL,
    item_valor_total numeric NOT NULL,
    id_documento_item uuid NOT NULL,
    item_quantidadeatual numeric
);

CREATE TABLE crm.negociosversoes (
    negocioversao uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    documento_id uuid NOT NULL,
    numero text,
    descricao text
);

CREATE TABLE crm.objetosservicoshistoricoscomponentes (
    objetoservicohistoricocomponente uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    id_objetoservicohistoricooferta uuid,
    id_componente uuid,
    id_ativo uuid,
    id_ativo_versoes uuid,
    data timestamp NOT NULL,
    quantidade numeric NOT NULL,
    ativa bool NOT NULL
);

CREATE TABLE crm.objetosservicoshistoricosofertas (
    objetoservicohistoricooferta uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    id_objetoservico uuid,
    id_oferta uuid,
    data timestamp NOT NULL,
    ativa bool NOT NULL
);

CREATE TABLE crm.tabelas_de_precos (
    id uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    id_grupoempresarial uuid NOT NULL,
    id_cliente uuid,
    tipo int4 NOT NULL,
    codigo text,
    descricao text
);

CREATE TABLE crm.tabelasdeprecoscategoria (
    tabeladepreco uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    codigo text,
    descricao text,
    id_grupoempresarial uuid
);

CREATE TABLE crm.tabelasdeprecoscategoriaitens (
    id uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    id_tabeladeprecocategoria uuid NOT NULL,
    id_categoriaproduto uuid NOT NULL,
    valor float8 NOT NULL,
    lastupdate timestamp
);
