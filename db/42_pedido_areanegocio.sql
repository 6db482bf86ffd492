-- Business types (Pedido: Categoria - Tipo de Negócio, Tipo de Negócio): categories, business types
-- (crm.negociosoperacoes), their states, the document templates, and the offer catalogue the order
-- items pick from (CatalogoOferta, Oferta, OfertaItemFaturamento).

-- The print-layout folders the business type screen constrains its layout lookups to.
INSERT INTO ns.layoutsrelatoriosfoldersctl (layoutrelatoriofolder, nome, modulo, sistema, nomemodulo)
SELECT (SELECT coalesce(max(layoutrelatoriofolder), 0) FROM ns.layoutsrelatoriosfoldersctl) + n, f, 29, 29, 'Locações'
FROM (VALUES (1, 'FaturaLocacao'), (2, 'PropostaV2')) v(n, f)
WHERE NOT EXISTS (SELECT 1 FROM ns.layoutsrelatoriosfoldersctl WHERE nome = v.f);

-- The flags a business type is created without (AreaNegocioNovoAPI sends a part of them) start
-- off; the reference day starts at 0 and the authorization mode undefined.
DO $$
DECLARE c record;
BEGIN
    FOR c IN SELECT column_name, data_type FROM information_schema.columns
             WHERE table_schema = 'crm' AND table_name = 'negociosoperacoes' AND is_nullable = 'NO' AND column_default IS NULL
               AND data_type IN ('boolean', 'integer') LOOP
        EXECUTE format('ALTER TABLE crm.negociosoperacoes ALTER COLUMN %I SET DEFAULT %s', c.column_name,
                       CASE c.data_type WHEN 'boolean' THEN 'false' ELSE '0' END);
    END LOOP;
END $$;

-- CategoriaAreaNegocio*API.
CREATE TYPE locacoes.tp_api_categoriaareanegocio AS (categoriaareanegocio uuid, codigo text, descricao text);
CREATE TYPE locacoes.tp_api_categoriaareanegocioexcluir AS (categoriaareanegocio uuid);

CREATE FUNCTION locacoes.api_categoriaareanegocionovo(p locacoes.tp_api_categoriaareanegocio) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(ns.id_informado(p.categoriaareanegocio), gen_random_uuid());
BEGIN
    INSERT INTO locacoes.categoriasareasnegocio (categoriaareanegocio, codigo, descricao) VALUES (v_id, p.codigo, p.descricao);
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION locacoes.api_categoriaareanegocioalterar(p locacoes.tp_api_categoriaareanegocio) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    UPDATE locacoes.categoriasareasnegocio SET codigo = p.codigo, descricao = p.descricao WHERE categoriaareanegocio = p.categoriaareanegocio;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Categoria não encontrada'); END IF;
    RETURN ns.api_resultado_ok(p.categoriaareanegocio::text);
END $$;

CREATE FUNCTION locacoes.api_categoriaareanegocioexcluir(p locacoes.tp_api_categoriaareanegocioexcluir) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    IF EXISTS (SELECT 1 FROM crm.negociosoperacoes WHERE categoriaareanegocio = p.categoriaareanegocio) THEN
        RETURN ns.api_resultado_erro('A categoria está em uso em tipos de negócio e não pode ser excluída');
    END IF;
    DELETE FROM locacoes.categoriasareasnegocio WHERE categoriaareanegocio = p.categoriaareanegocio;
    RETURN ns.api_resultado_ok(p.categoriaareanegocio::text);
END $$;

-- AreaNegocio*API (the AreaNegocio models; the Negocio namespace's copies are not called): all the
-- fields of a business type, each kept in the column of its name (usa_inicioreferencia in
-- usainicioreferencia); the new one belongs to the session's business group.
CREATE TYPE servicos.tp_api_areanegocionovo AS (areanegocio uuid, codigo text, descricao text, id_operacao_pv uuid,
    gerarcontratoautorizado bool, tornarcampodescricaoobrigatorio bool, exigirresponsavellegal bool, modelocontrato uuid,
    id_tabela_de_preco uuid, utilizapaciente bool, complementacontrato bool, processa_primeira_renovacao bool, id_operacao_os uuid,
    id_tabela_de_preco_entrega uuid, rateiopadrao uuid, id_operacao_retorno uuid, formapagamentoservicosrecorrentes uuid,
    processa_primeira_locacao bool, layout_os_saida int4, layout_os_retirada int4, id_grupoempresarial uuid, id_templatedefault uuid,
    layout_fatura_locacao int4, formapagamentoservicosnaorecorrentes uuid, usavencimentomodelocontrato bool, crianota bool,
    podegerarfaturatituloaberto bool, id_estabelecimento uuid, podesercomplementado bool, gerarprorataaocriarretirada bool,
    emitefaturalocacaoautomaticamente bool, utilizaformato_contratomesano bool, categoriaareanegocio uuid, informa_familia bool,
    usa_projeto bool, usa_aditivo bool, usa_entrega_parcial bool, usa_complemento bool, layout_impressao int4,
    layout_impressao_resumida int4, gerar_titulo_periodo bool, gerar_itens_nao_recorrentes bool, configurar_item_como_variavel bool,
    calcular_frete_retirada bool, rateiopadraofrete uuid, usa_modalidadedepagamento_texto bool, usa_gestaoavaria bool,
    codigoservico uuid, rateiopadraoavaria uuid, layout_impressao_af int4, usa_itemmontagem bool, rateioitemmontagem uuid,
    usa_inicioreferencia bool, diainicioreferencia int4, usatipovalor bool, usafreteporitem bool, formaautorizacao int4,
    usamodelocontrato bool, usarecorrenciapropriaitenscontrato bool, usacobrancaminima bool, usatrocaprestador bool,
    usa_transf_equipamento bool, estabelecimento_responsavel_financeiro bool, cobranca_integral bool,
    layout_impressao_folha_rosto int4, venda_de_ativos bool, permite_desprocessar_pedido_faturado bool);

CREATE TYPE servicos.tp_api_areanegocioalterar AS (areanegocio uuid, codigo text, descricao text, id_operacao_pv uuid,
    gerarcontratoautorizado bool, tornarcampodescricaoobrigatorio bool, exigirresponsavellegal bool, modelocontrato uuid,
    id_tabela_de_preco uuid, utilizapaciente bool, complementacontrato bool, processa_primeira_renovacao bool, id_operacao_os uuid,
    id_tabela_de_preco_entrega uuid, rateiopadrao uuid, id_operacao_retorno uuid, formapagamentoservicosrecorrentes uuid,
    processa_primeira_locacao bool, layout_os_saida int4, layout_os_retirada int4, id_templatedefault uuid,
    layout_fatura_locacao int4, formapagamentoservicosnaorecorrentes uuid, usavencimentomodelocontrato bool, crianota bool,
    podegerarfaturatituloaberto bool, id_estabelecimento uuid, podesercomplementado bool, gerarprorataaocriarretirada bool,
    emitefaturalocacaoautomaticamente bool, utilizaformato_contratomesano bool, categoriaareanegocio uuid, informa_familia bool,
    usa_projeto bool, usa_aditivo bool, usa_entrega_parcial bool, usa_complemento bool, layout_impressao int4,
    layout_impressao_resumida int4, gerar_titulo_periodo bool, gerar_itens_nao_recorrentes bool, configurar_item_como_variavel bool,
    calcular_frete_retirada bool, rateiopadraofrete uuid, usa_modalidadedepagamento_texto bool, usa_gestaoavaria bool,
    codigoservico uuid, rateiopadraoavaria uuid, layout_impressao_af int4, usa_itemmontagem bool, rateioitemmontagem uuid,
    usa_inicioreferencia bool, diainicioreferencia int4, usatipovalor bool, usafreteporitem bool, venda_de_ativos bool,
    formaautorizacao int4, usamodelocontrato bool, permite_desprocessar_pedido_faturado bool, usarecorrenciapropriaitenscontrato bool,
    usacobrancaminima bool, usatrocaprestador bool, usa_transf_equipamento bool, estabelecimento_responsavel_financeiro bool,
    cobranca_integral bool, layout_impressao_folha_rosto int4);

CREATE TYPE servicos.tp_api_areanegocioexcluir AS (areanegocio uuid);

CREATE FUNCTION servicos.area_negocio_grava(p_id uuid, p jsonb) RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    p := p || jsonb_build_object('usainicioreferencia', p->'usa_inicioreferencia');
    EXECUTE (SELECT 'UPDATE crm.negociosoperacoes t SET ' || string_agg(format('%I = r.%I', column_name, column_name), ', ')
                    || ' FROM jsonb_populate_record(NULL::crm.negociosoperacoes, $1) r WHERE t.proposta_operacao = $2'
             FROM information_schema.columns
             WHERE table_schema = 'crm' AND table_name = 'negociosoperacoes' AND column_name <> 'proposta_operacao'
               AND column_name IN (SELECT jsonb_object_keys(p)))
    USING p, p_id;
END $$;

CREATE FUNCTION servicos.api_areanegocionovo(p servicos.tp_api_areanegocionovo) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(ns.id_informado(p.areanegocio), gen_random_uuid());
BEGIN
    INSERT INTO crm.negociosoperacoes (proposta_operacao, id_grupoempresarial) VALUES (v_id, p.id_grupoempresarial);
    PERFORM servicos.area_negocio_grava(v_id, to_jsonb(p));
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION servicos.api_areanegocioalterar(p servicos.tp_api_areanegocioalterar) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    IF NOT EXISTS (SELECT 1 FROM crm.negociosoperacoes WHERE proposta_operacao = p.areanegocio) THEN
        RETURN ns.api_resultado_erro('Tipo de negócio não encontrado');
    END IF;
    PERFORM servicos.area_negocio_grava(p.areanegocio, to_jsonb(p));
    RETURN ns.api_resultado_ok(p.areanegocio::text);
END $$;

CREATE FUNCTION servicos.api_areanegocioexcluir(p servicos.tp_api_areanegocioexcluir) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    IF EXISTS (SELECT 1 FROM crm.negocios WHERE id_operacao = p.areanegocio) THEN
        RETURN ns.api_resultado_erro('O tipo de negócio está em uso em pedidos e não pode ser excluído');
    END IF;
    DELETE FROM locacoes.clientesareasnegocios WHERE areanegocio = p.areanegocio;
    DELETE FROM crm.negociosoperacoesestados WHERE negociooperacao = p.areanegocio;
    DELETE FROM crm.negociosoperacoes WHERE proposta_operacao = p.areanegocio;
    RETURN ns.api_resultado_ok(p.areanegocio::text);
END $$;

-- AreaNegocioEstado*API: the states an order of the business type goes through (tipo 0 sequence,
-- 1 cancellation, 2 closing).
CREATE TYPE servicos.tp_api_areanegocioestado AS (negociooperacaoestado uuid, negociooperacao uuid, nome text, ordem int4, tipo int4,
    tipodocumento int4, percentualconclusao numeric);
CREATE TYPE servicos.tp_api_areanegocioestadoexcluir AS (negociooperacaoestado uuid);

CREATE FUNCTION servicos.api_areanegocioestadonovo(p servicos.tp_api_areanegocioestado) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(ns.id_informado(p.negociooperacaoestado), gen_random_uuid());
BEGIN
    INSERT INTO crm.negociosoperacoesestados (negociooperacaoestado, negociooperacao, nome, ordem, tipo, tipodocumento, percentualconclusao)
    VALUES (v_id, p.negociooperacao, p.nome, p.ordem, p.tipo, p.tipodocumento, p.percentualconclusao);
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION servicos.api_areanegocioestadoalterar(p servicos.tp_api_areanegocioestado) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    UPDATE crm.negociosoperacoesestados SET nome = p.nome, ordem = p.ordem, tipo = p.tipo, tipodocumento = p.tipodocumento,
        percentualconclusao = p.percentualconclusao
    WHERE negociooperacaoestado = p.negociooperacaoestado;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Estado não encontrado'); END IF;
    RETURN ns.api_resultado_ok(p.negociooperacaoestado::text);
END $$;

CREATE FUNCTION servicos.api_areanegocioestadoexcluir(p servicos.tp_api_areanegocioestadoexcluir) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    IF EXISTS (SELECT 1 FROM crm.negocios WHERE estadofunil = p.negociooperacaoestado) THEN
        RETURN ns.api_resultado_erro('O estado está em uso em pedidos e não pode ser excluído');
    END IF;
    DELETE FROM crm.negociosoperacoesestados WHERE negociooperacaoestado = p.negociooperacaoestado;
    RETURN ns.api_resultado_ok(p.negociooperacaoestado::text);
END $$;

-- DocumentTemplate*API: the Negocio and root models call the crm functions, the AreaNegocio
-- models the locacoes ones; all keep crm.documenttemplate.
CREATE TYPE crm.tp_api_documenttemplatenovo AS (documenttemplate uuid, codigo text, descricao text, id_grupoempresarial uuid);
CREATE TYPE crm.tp_api_documenttemplatealterar AS (documenttemplate uuid, codigo text, descricao text);
CREATE TYPE crm.tp_api_documenttemplateexcluir AS (documenttemplate uuid);

CREATE FUNCTION crm.api_documenttemplatenovo(p crm.tp_api_documenttemplatenovo) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(ns.id_informado(p.documenttemplate), gen_random_uuid());
BEGIN
    IF p.id_grupoempresarial IS NULL THEN RETURN ns.api_resultado_erro('O grupo empresarial é obrigatório'); END IF;
    INSERT INTO crm.documenttemplate (documenttemplate, codigo, descricao, id_grupoempresarial)
    VALUES (v_id, p.codigo, p.descricao, p.id_grupoempresarial);
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION crm.api_documenttemplatealterar(p crm.tp_api_documenttemplatealterar) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    UPDATE crm.documenttemplate SET codigo = p.codigo, descricao = p.descricao WHERE documenttemplate = p.documenttemplate;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Modelo de documento não encontrado'); END IF;
    RETURN ns.api_resultado_ok(p.documenttemplate::text);
END $$;

CREATE FUNCTION crm.api_documenttemplateexcluir(p crm.tp_api_documenttemplateexcluir) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    IF EXISTS (SELECT 1 FROM crm.negociosoperacoes WHERE id_templatedefault = p.documenttemplate) THEN
        RETURN ns.api_resultado_erro('O modelo de documento está em uso em tipos de negócio e não pode ser excluído');
    END IF;
    DELETE FROM crm.documenttemplate WHERE documenttemplate = p.documenttemplate;
    RETURN ns.api_resultado_ok(p.documenttemplate::text);
END $$;

CREATE FUNCTION locacoes.api_documenttemplatenovo(p crm.tp_api_documenttemplatenovo) RETURNS ns.api_resultado
LANGUAGE sql AS $$ SELECT crm.api_documenttemplatenovo(p) $$;
CREATE FUNCTION locacoes.api_documenttemplatealterar(p crm.tp_api_documenttemplatealterar) RETURNS ns.api_resultado
LANGUAGE sql AS $$ SELECT crm.api_documenttemplatealterar(p) $$;
CREATE FUNCTION locacoes.api_documenttemplateexcluir(p crm.tp_api_documenttemplateexcluir) RETURNS ns.api_resultado
LANGUAGE sql AS $$ SELECT crm.api_documenttemplateexcluir(p) $$;

-- Offer catalogue: CatalogoDeOferta*API (servicos.catalogosdeofertas), Oferta*API
-- (servicos.servicoscatalogo; a new offer takes the product of its item and joins the offer sets
-- of the establishments of its catalogue's business group, as orders check) and
-- OfertaItemFaturamento*API (the billing items of an offer).
CREATE TYPE servicos.tp_api_catalogodeoferta AS (catalogodeoferta uuid, codigo text, descricao text, id_grupoempresarial uuid,
    catalogodeoferta_pai uuid, tipo int4);
CREATE TYPE servicos.tp_api_catalogodeofertaexcluir AS (catalogodeoferta uuid);

CREATE FUNCTION servicos.api_catalogodeofertanovo(p servicos.tp_api_catalogodeoferta) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(ns.id_informado(p.catalogodeoferta), gen_random_uuid());
BEGIN
    INSERT INTO servicos.catalogosdeofertas (catalogodeoferta, codigo, descricao, id_grupoempresarial, catalogodeoferta_pai, tipo)
    VALUES (v_id, p.codigo, p.descricao, ns.id_informado(p.id_grupoempresarial), ns.id_informado(p.catalogodeoferta_pai), p.tipo);
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION servicos.api_catalogodeofertaalterar(p servicos.tp_api_catalogodeoferta) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    IF p.catalogodeoferta = p.catalogodeoferta_pai THEN RETURN ns.api_resultado_erro('O catálogo não pode ser pai de si mesmo'); END IF;
    UPDATE servicos.catalogosdeofertas SET codigo = p.codigo, descricao = p.descricao,
        id_grupoempresarial = coalesce(ns.id_informado(p.id_grupoempresarial), id_grupoempresarial),
        catalogodeoferta_pai = ns.id_informado(p.catalogodeoferta_pai), tipo = p.tipo
    WHERE catalogodeoferta = p.catalogodeoferta;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Catálogo não encontrado'); END IF;
    RETURN ns.api_resultado_ok(p.catalogodeoferta::text);
END $$;

CREATE FUNCTION servicos.api_catalogodeofertaexcluir(p servicos.tp_api_catalogodeofertaexcluir) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    IF EXISTS (SELECT 1 FROM servicos.servicoscatalogo WHERE catalogooferta = p.catalogodeoferta)
       OR EXISTS (SELECT 1 FROM servicos.catalogosdeofertas WHERE catalogodeoferta_pai = p.catalogodeoferta) THEN
        RETURN ns.api_resultado_erro('O catálogo possui ofertas ou catálogos filhos e não pode ser excluído');
    END IF;
    DELETE FROM servicos.catalogosdeofertas WHERE catalogodeoferta = p.catalogodeoferta;
    RETURN ns.api_resultado_ok(p.catalogodeoferta::text);
END $$;

CREATE TYPE servicos.tp_api_oferta AS (oferta uuid, codigo text, descricao text, catalogodeoferta uuid, tipo int4, id_grupo uuid, id_item uuid);
CREATE TYPE servicos.tp_api_ofertaexcluir AS (oferta uuid);

CREATE FUNCTION servicos.api_ofertanovo(p servicos.tp_api_oferta) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(ns.id_informado(p.oferta), gen_random_uuid());
BEGIN
    INSERT INTO servicos.servicoscatalogo (servicocatalogo, codigo, descricao, id_grupo, catalogooferta, tipo, id_item, produto)
    VALUES (v_id, p.codigo, p.descricao, ns.id_informado(p.id_grupo), ns.id_informado(p.catalogodeoferta), p.tipo,
            ns.id_informado(p.id_item), (SELECT produto FROM estoque.itens WHERE id = p.id_item));
    INSERT INTO ns.conjuntosservicosdecatalogos (conjunto, registro)
    SELECT DISTINCT c.conjunto, v_id FROM servicos.catalogosdeofertas co
    JOIN ns.empresas e ON e.grupoempresarial = co.id_grupoempresarial
    JOIN ns.estabelecimentos est ON est.empresa = e.empresa
    JOIN ns.estabelecimentosconjuntos ec ON ec.estabelecimento = est.estabelecimento
    JOIN ns.conjuntos c ON c.conjunto = ec.conjunto AND c.cadastro = 10
    WHERE co.catalogodeoferta = p.catalogodeoferta;
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION servicos.api_ofertaalterar(p servicos.tp_api_oferta) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    UPDATE servicos.servicoscatalogo SET codigo = p.codigo, descricao = p.descricao, id_grupo = ns.id_informado(p.id_grupo),
        catalogooferta = ns.id_informado(p.catalogodeoferta), tipo = p.tipo, id_item = ns.id_informado(p.id_item),
        produto = coalesce((SELECT produto FROM estoque.itens WHERE id = p.id_item), produto)
    WHERE servicocatalogo = p.oferta;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Oferta não encontrada'); END IF;
    RETURN ns.api_resultado_ok(p.oferta::text);
END $$;

CREATE FUNCTION servicos.api_ofertaexcluir(p servicos.tp_api_ofertaexcluir) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    IF EXISTS (SELECT 1 FROM ns.documentositens WHERE linha_object = p.oferta) THEN
        RETURN ns.api_resultado_erro('A oferta está em uso em pedidos e não pode ser excluída');
    END IF;
    DELETE FROM servicos.servicoscatalogoitens WHERE servicocatalogo = p.oferta;
    DELETE FROM ns.conjuntosservicosdecatalogos WHERE registro = p.oferta;
    DELETE FROM servicos.servicoscatalogo WHERE servicocatalogo = p.oferta;
    RETURN ns.api_resultado_ok(p.oferta::text);
END $$;

CREATE TYPE servicos.tp_api_ofertaitemfaturamento AS (servicocatalogoitem uuid, servicocatalogo uuid, itemfaturamento uuid, quantidade numeric,
    valorbase numeric, finalidade int4);
CREATE TYPE servicos.tp_api_ofertaitemfaturamentoexcluir AS (servicocatalogoitem uuid);

CREATE FUNCTION servicos.api_ofertaitemfaturamentonovo(p servicos.tp_api_ofertaitemfaturamento) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(ns.id_informado(p.servicocatalogoitem), gen_random_uuid());
BEGIN
    IF p.itemfaturamento IS NULL THEN RETURN ns.api_resultado_erro('O item de faturamento é obrigatório'); END IF;
    INSERT INTO servicos.servicoscatalogoitens (servicocatalogoitem, servicocatalogo, itemfaturamento, quantidade, valorbase, finalidade)
    VALUES (v_id, p.servicocatalogo, p.itemfaturamento, coalesce(p.quantidade, 0), coalesce(p.valorbase, 0), p.finalidade);
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION servicos.api_ofertaitemfaturamentoalterar(p servicos.tp_api_ofertaitemfaturamento) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    UPDATE servicos.servicoscatalogoitens SET itemfaturamento = p.itemfaturamento, quantidade = coalesce(p.quantidade, 0),
        valorbase = coalesce(p.valorbase, 0), finalidade = p.finalidade
    WHERE servicocatalogoitem = p.servicocatalogoitem;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Item da oferta não encontrado'); END IF;
    RETURN ns.api_resultado_ok(p.servicocatalogoitem::text);
END $$;

CREATE FUNCTION servicos.api_ofertaitemfaturamentoexcluir(p servicos.tp_api_ofertaitemfaturamentoexcluir) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM servicos.servicoscatalogoitens WHERE servicocatalogoitem = p.servicocatalogoitem;
    RETURN ns.api_resultado_ok(p.servicocatalogoitem::text);
END $$;
