-- Etiquetas e Códigos de Barra (label layouts, the register types the bar-code printing offers)
-- and the data of a CT-e (freight waybill) of a service order, which the CT-e web API receives.

-- LayoutEtiquetaNovoAPI / AlterarAPI / ExcluirAPI (ns.etiquetaslayouts): codes are unique per
-- purpose (0 product, 1 volume, 2 bar code); a layout in use as the volume label can't go.
CREATE TYPE ns.tp_api_layoutetiqueta AS (etiquetalayout uuid, codigo text, descricao text, id_relatorio int4, finalidade int4);
CREATE TYPE ns.tp_api_layoutetiquetaexcluir AS (etiquetalayout uuid);

CREATE FUNCTION ns.layoutetiqueta_valida(p ns.tp_api_layoutetiqueta) RETURNS text LANGUAGE sql STABLE AS $$
    SELECT CASE WHEN p.codigo IS NULL THEN 'O código é obrigatório'
                WHEN p.descricao IS NULL THEN 'A descrição é obrigatória'
                WHEN EXISTS (SELECT 1 FROM ns.etiquetaslayouts WHERE codigo = p.codigo AND finalidade = p.finalidade
                             AND etiquetalayout <> p.etiquetalayout) THEN 'Já existe um layout de etiqueta com o código ' || p.codigo END $$;

CREATE FUNCTION ns.api_layoutetiquetanovo(p ns.tp_api_layoutetiqueta) RETURNS ns.api_resultado LANGUAGE plpgsql AS $$
DECLARE v_erro text;
BEGIN
    p.etiquetalayout := coalesce(nullif(p.etiquetalayout, '00000000-0000-0000-0000-000000000000'), gen_random_uuid());
    v_erro := ns.layoutetiqueta_valida(p);
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    INSERT INTO ns.etiquetaslayouts (etiquetalayout, codigo, descricao, tipo, finalidade, id_relatorio)
    VALUES (p.etiquetalayout, p.codigo, p.descricao, 0, coalesce(p.finalidade, 0), coalesce(p.id_relatorio, 0));
    RETURN ns.api_resultado_ok(p.etiquetalayout::text);
END $$;

CREATE FUNCTION ns.api_layoutetiquetaalterar(p ns.tp_api_layoutetiqueta) RETURNS ns.api_resultado LANGUAGE plpgsql AS $$
DECLARE v_erro text := ns.layoutetiqueta_valida(p);
BEGIN
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    UPDATE ns.etiquetaslayouts SET codigo = p.codigo, descricao = p.descricao, id_relatorio = coalesce(p.id_relatorio, 0),
           finalidade = coalesce(p.finalidade, finalidade)
    WHERE etiquetalayout = p.etiquetalayout;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Layout de etiqueta não encontrado'); END IF;
    RETURN ns.api_resultado_ok(p.etiquetalayout::text);
END $$;

CREATE FUNCTION ns.api_layoutetiquetaexcluir(p ns.tp_api_layoutetiquetaexcluir) RETURNS ns.api_resultado LANGUAGE plpgsql AS $$
BEGIN
    IF EXISTS (SELECT 1 FROM ns.configuracoes WHERE aplicacao = 6 AND campo = 999 AND valor = p.etiquetalayout::text) THEN
        RETURN ns.api_resultado_erro('O layout é a etiqueta de volume padrão e não pode ser excluído');
    END IF;
    DELETE FROM ns.etiquetaslayouts WHERE etiquetalayout = p.etiquetalayout;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Layout de etiqueta não encontrado'); END IF;
    RETURN ns.api_resultado_ok(p.etiquetalayout::text);
END $$;

-- The register types whose codes the bar-code printing lists (EntidadeCodigoBarra).
INSERT INTO ns.entidadesetiquetas (codigo, descricao)
VALUES (1, 'Equipamentos'), (2, 'Usuários'), (3, 'Locais de Estoque') ON CONFLICT DO NOTHING;

-- CTeWebDadosEntity: one row per NF-e line of a service order item, with the parties, route,
-- cargo, freight value and payment the CT-e request carries. codigo_sinal is the NF-e's sinal
-- (0 delivery, 1 pick-up); numero_cte is the order's CT-e (modelo 57) when one was issued.
CREATE VIEW locacoes.vw_consultar_dados_cte AS
SELECT l.df_linha AS chave_registro, osos.ordemservicoobjetoservico, os.ordemservico, nf.sinal AS codigo_sinal, cte.numero AS numero_cte,
       '0'::text AS numero, os.numero AS numero_externo, to_char(current_date, 'YYYY-MM-DD') AS emissao,
       os.estabelecimento_id AS estabelecimento, os.estabelecimento_id AS emitente,
       CASE WHEN nf.sinal = 0 THEN coalesce(est.id_pessoa, est.estabelecimento) ELSE os.cliente_id END AS remetente,
       CASE WHEN nf.sinal = 0 THEN os.cliente_id ELSE coalesce(est.id_pessoa, est.estabelecimento) END AS destinatario,
       os.cliente_id AS tomador, CASE WHEN nf.sinal = 0 THEN 'destinatario' ELSE 'remetente' END AS tipo_tomador,
       '00'::text AS icms_modalidade, se.serie AS id_serie, substr(se.numero, 1, 3)::int4 AS numero_serie,
       CASE WHEN est.ibge IS NULL OR e.ibge IS NULL OR left(est.ibge, 2) = left(e.ibge, 2) THEN '5353' ELSE '6353' END AS cfop,
       nf.sinal::text AS sinal, '0'::text AS modalidade_frete, os.frete AS valor, 'false'::text AS pedagio, '1'::text AS crt,
       'rodoviario'::text AS tipo_transporte,
       CASE WHEN nf.sinal = 0 THEN est.ibge ELSE e.ibge END AS municipio_inicio_ibge,
       CASE WHEN nf.sinal = 0 THEN e.ibge ELSE est.ibge END AS municipio_fim_ibge,
       0 AS tenant, coalesce(nf.valor, 0) AS carga_valor_total, nf.chave AS chave_nfe, p.especificacao AS carga_produto_predominante,
       coalesce(vei.rntc, est.rntc) AS registro_veiculo, nf.df_endereco_entrega, nf.df_endereco_retirada, nf.id AS id_docfis,
       coalesce(n.formapagamentoprimeiralocacao, '00000000-0000-0000-0000-000000000000') AS forma_pagamento,
       coalesce(c.conta, '00000000-0000-0000-0000-000000000000') AS conta, 100 AS percentual_parcela, 1 AS numero_parcela,
       0::numeric AS aliquota_icms, nf.numero AS nota_numero,
       (SELECT string_agg(b2.numero_serie, '|') FROM ns.df_linhas l2
        JOIN servicos.ordensservicosobjetosservicos o2 ON o2.ordemservicoobjetoservico = l2.idorigemlinha
        JOIN servicos.objetosservicosbase b2 ON b2.objetoservicobase = coalesce(o2.objetoservicobase_id, o2.objetoservicobasearetirar_id)
        WHERE l2.id_docfis = nf.id) AS ativos,
       (SELECT count(*) FROM ns.df_linhas l3 WHERE l3.id_docfis = nf.id)::numeric AS quantidade_itens_nota
FROM servicos.ordensservicos os
JOIN servicos.ordensservicosobjetosservicos osos ON osos.ordemservico_id = os.ordemservico
JOIN ns.df_linhas l ON l.idorigemlinha = osos.ordemservicoobjetoservico
JOIN ns.df_docfis nf ON nf.id = l.id_docfis AND nf.modelo = '55' AND NOT coalesce(nf.cancelado, false)
JOIN ns.estabelecimentos est ON est.estabelecimento = os.estabelecimento_id
LEFT JOIN estoque.produtos p ON p.produto = osos.produto_id
LEFT JOIN crm.negocios n ON n.documento = os.negocio_id
LEFT JOIN financas.contratos c ON c.contrato = coalesce(os.contrato_id, n.id_contrato)
LEFT JOIN LATERAL (SELECT * FROM ns.enderecos en WHERE en.id_ordemservico = os.ordemservico LIMIT 1) e ON true
LEFT JOIN LATERAL (SELECT * FROM ns.series s WHERE s.estabelecimento = os.estabelecimento_id AND s.tipodocumento = 57 AND s.padrao = 1
                   LIMIT 1) se ON true
LEFT JOIN LATERAL (SELECT f.numero FROM ns.df_docfis f WHERE f.id_documento_vinculado = os.ordemservico AND f.modelo = '57' LIMIT 1) cte ON true
LEFT JOIN LATERAL (SELECT ve.rntc FROM servicos.viagensordensservicos vos JOIN servicos.viagens vi ON vi.viagem = vos.viagem_id
                   JOIN estoque.veiculos ve ON ve.veiculo = vi.veiculo_id
                   WHERE vos.ordemservico_id = os.ordemservico AND NOT vos.reagendado LIMIT 1) vei ON true;
