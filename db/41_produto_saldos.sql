-- Balances and reports of the Produto page: the product balance per stock place (Produto's
-- "Saldo Disponível" / "Locados" tabs), the available equipments by category (Saldo Disponível),
-- the equipment balance trees (Saldo de ativos, by stock place, by stock group) and the Consulta
-- reports (Listagem de Ativos: by serial number, by product, by category).

-- SaldoProdutoEntity: what each stock place holds of a product: its equipments (neither sold nor
-- inactive) plus the quantities shipped and returned by effective documents (out of the origin
-- place into the place of the client's project, and back). externo: a project's (client's) place.
CREATE VIEW locacoes.vw_saldo_produtos_locacoes AS
SELECT l.estabelecimento, m.localdeestoque, m.produto AS item_produto, l.nome AS localestoque_nome, s.descricao AS estabelecimento_nome,
       sum(m.quantidade)::int4 AS saldo,
       EXISTS (SELECT 1 FROM financas.projetos pj WHERE pj.localdeestoque_id = m.localdeestoque) AS externo
FROM (SELECT b.localdeestoque, b.produto, 1::float8 AS quantidade
      FROM servicos.objetosservicosbase b WHERE coalesce(b.situacao, 4) NOT IN (7, 8) AND b.localdeestoque IS NOT NULL
      UNION ALL
      SELECT x.localdeestoque, ep.produto_id, x.sinal * ep.quantidade
      FROM locacoes.enviosprodutos ep
      JOIN locacoes.documentosenvio de ON de.documentoenvio = ep.documentoenvio_id AND de.envio_efetivado
      JOIN financas.contratos c ON c.contrato = de.contrato_id
      CROSS JOIN LATERAL (VALUES (ep.estoque_origem_id, -1),
                                 ((SELECT pj.localdeestoque_id FROM financas.projetos pj WHERE pj.cliente_id = c.participante
                                   AND pj.localdeestoque_id IS NOT NULL ORDER BY pj.codigo LIMIT 1), 1)) x(localdeestoque, sinal)
      UNION ALL
      SELECT x.localdeestoque, rp.produto_id, x.sinal * rp.quantidade
      FROM locacoes.retornoproduto rp
      JOIN locacoes.documentosretorno dr ON dr.documentoretorno = rp.documentoretorno_id AND dr.efetivado
      JOIN financas.contratos c ON c.contrato = dr.contrato_id
      CROSS JOIN LATERAL (VALUES (rp.estoque_destino_id, 1),
                                 ((SELECT pj.localdeestoque_id FROM financas.projetos pj WHERE pj.cliente_id = c.participante
                                   AND pj.localdeestoque_id IS NOT NULL ORDER BY pj.codigo LIMIT 1), -1)) x(localdeestoque, sinal)) m
JOIN estoque.locaisdeestoques l ON l.localdeestoque = m.localdeestoque
JOIN ns.estabelecimentos s ON s.estabelecimento = l.estabelecimento
GROUP BY l.estabelecimento, m.localdeestoque, m.produto, l.nome, s.descricao;

-- SaldoDisponivelEntity (Saldo Disponível): the rental categories as a tree with, under each,
-- the products that control equipments and how many of their equipments are available (4) in the
-- establishment; a category counts those of the products beneath it. A product row is keyed by
-- the product and hangs from its category.
CREATE FUNCTION locacoes.retorna_saldo_disponivel_ativo_v2(p_estabelecimento uuid)
RETURNS TABLE(categoriadeproduto uuid, codigo text, descricao text, quantidade int4, categoriasuperior uuid, produto uuid,
              itemfaturamento uuid, oferta uuid)
LANGUAGE sql STABLE AS $$
    WITH RECURSIVE prod AS (
        SELECT p.produto, p.codigo, p.especificacao, p.categoriadeproduto,
               (SELECT count(*) FROM servicos.objetosservicosbase b
                WHERE b.produto = p.produto AND b.estabelecimento = p_estabelecimento AND coalesce(b.situacao, 4) = 4)::int4 AS quantidade
        FROM estoque.produtos p WHERE p.locacao AND coalesce(p.controlaativolocacao, false) AND p.categoriadeproduto IS NOT NULL),
    acima AS (
        SELECT pr.produto, pr.categoriadeproduto AS categoria, pr.quantidade FROM prod pr
        UNION ALL
        SELECT a.produto, c.categoriasuperior, a.quantidade FROM acima a
        JOIN estoque.categoriasdeprodutos c ON c.categoriadeproduto = a.categoria WHERE c.categoriasuperior IS NOT NULL)
    SELECT c.categoriadeproduto, c.codigo, c.descricao, sum(a.quantidade)::int4, c.categoriasuperior, NULL::uuid, NULL::uuid, NULL::uuid
    FROM acima a JOIN estoque.categoriasdeprodutos c ON c.categoriadeproduto = a.categoria
    GROUP BY c.categoriadeproduto, c.codigo, c.descricao, c.categoriasuperior
    UNION ALL
    SELECT pr.produto, pr.codigo, pr.especificacao, pr.quantidade, pr.categoriadeproduto, pr.produto,
           (SELECT s.id FROM servicos.servicos s WHERE s.produto = pr.produto LIMIT 1),
           (SELECT o.servicocatalogo FROM servicos.servicoscatalogo o WHERE o.produto = pr.produto LIMIT 1)
    FROM prod pr
$$;

-- Available equipments (4) of the grupo empresarial's establishments, by establishment, stock
-- place and product, and by stock group.
CREATE FUNCTION locacoes.saldo_ativo_disponivel(p_grupoempresarial uuid)
RETURNS TABLE(estabelecimento uuid, localdeestoque uuid, produto uuid, quantidade int4)
LANGUAGE sql STABLE AS $$
    SELECT b.estabelecimento, b.localdeestoque, b.produto, count(*)::int4
    FROM servicos.objetosservicosbase b
    JOIN ns.estabelecimentos s ON s.estabelecimento = b.estabelecimento
    JOIN ns.empresas e ON e.empresa = s.empresa AND e.grupoempresarial = p_grupoempresarial
    WHERE coalesce(b.situacao, 4) = 4
    GROUP BY b.estabelecimento, b.localdeestoque, b.produto
$$;

-- SaldoAtivoEntity (Saldo de ativos): establishment > product.
CREATE FUNCTION locacoes.retorna_saldo_ativo(p_grupoempresarial uuid)
RETURNS TABLE(id text, codigo text, descricao text, quantidade int4, pai text)
LANGUAGE sql STABLE AS $$
    SELECT s.estabelecimento::text, s.codigo::text, s.descricao::text, sum(d.quantidade)::int4, NULL::text
    FROM locacoes.saldo_ativo_disponivel(p_grupoempresarial) d JOIN ns.estabelecimentos s ON s.estabelecimento = d.estabelecimento
    GROUP BY s.estabelecimento, s.codigo, s.descricao
    UNION ALL
    SELECT d.estabelecimento || '/' || p.produto, p.codigo, p.especificacao, sum(d.quantidade)::int4, d.estabelecimento::text
    FROM locacoes.saldo_ativo_disponivel(p_grupoempresarial) d JOIN estoque.produtos p ON p.produto = d.produto
    GROUP BY d.estabelecimento, p.produto, p.codigo, p.especificacao
$$;

-- SaldoAtivoLocalEstoqueEntity: establishment > stock place > product.
CREATE FUNCTION locacoes.retorna_saldo_ativo_localdeestoque(p_grupoempresarial uuid)
RETURNS TABLE(id text, codigo text, descricao text, quantidade int4, pai text)
LANGUAGE sql STABLE AS $$
    SELECT s.estabelecimento::text, s.codigo::text, s.descricao::text, sum(d.quantidade)::int4, NULL::text
    FROM locacoes.saldo_ativo_disponivel(p_grupoempresarial) d JOIN ns.estabelecimentos s ON s.estabelecimento = d.estabelecimento
    GROUP BY s.estabelecimento, s.codigo, s.descricao
    UNION ALL
    SELECT l.localdeestoque::text, l.codigo, l.nome, sum(d.quantidade)::int4, d.estabelecimento::text
    FROM locacoes.saldo_ativo_disponivel(p_grupoempresarial) d JOIN estoque.locaisdeestoques l ON l.localdeestoque = d.localdeestoque
    GROUP BY l.localdeestoque, l.codigo, l.nome, d.estabelecimento
    UNION ALL
    SELECT d.localdeestoque || '/' || p.produto, p.codigo, p.especificacao, d.quantidade, d.localdeestoque::text
    FROM locacoes.saldo_ativo_disponivel(p_grupoempresarial) d JOIN estoque.produtos p ON p.produto = d.produto
    WHERE d.localdeestoque IS NOT NULL
$$;

-- SaldoAtivoGrupoEstoqueEntity: stock group > product, the group's places taken together.
CREATE FUNCTION locacoes.retorna_saldo_ativo_grupodeestoque_agrupado(p_grupoempresarial uuid)
RETURNS TABLE(id text, codigo text, descricao text, quantidade int4, pai text)
LANGUAGE sql STABLE AS $$
    SELECT g.grupodeestoque::text, g.codigo, g.descricao, sum(d.quantidade)::int4, NULL::text
    FROM locacoes.saldo_ativo_disponivel(p_grupoempresarial) d
    JOIN locacoes.gruposdeestoqueslocaisdeestoques gl ON gl.localdeestoque = d.localdeestoque
    JOIN locacoes.gruposdeestoques g ON g.grupodeestoque = gl.grupodeestoque
    GROUP BY g.grupodeestoque, g.codigo, g.descricao
    UNION ALL
    SELECT gl.grupodeestoque || '/' || p.produto, p.codigo, p.especificacao, sum(d.quantidade)::int4, gl.grupodeestoque::text
    FROM locacoes.saldo_ativo_disponivel(p_grupoempresarial) d
    JOIN locacoes.gruposdeestoqueslocaisdeestoques gl ON gl.localdeestoque = d.localdeestoque
    JOIN estoque.produtos p ON p.produto = d.produto
    GROUP BY gl.grupodeestoque, p.produto, p.codigo, p.especificacao
$$;

-- Listagem de Ativos (RelatorioAtivo*Entity): establishment code, category, product, serial
-- number, current client and patient and state of each equipment, and the counts by product and
-- by category.
CREATE VIEW nsview.vw_ativopornumeroserie_locacoes AS
SELECT v.objetoservicobase AS id, s.codigo AS estabelecimento, c.descricao AS categoria, v.especificacao AS produto, v.numero_serie,
       pe.nome AS cliente, pf.nome AS pessoafisica, v.situacao_str AS situacao
FROM servicos.vw_objetosservicosbase v
JOIN ns.estabelecimentos s ON s.estabelecimento = v.estabelecimento
LEFT JOIN estoque.produtos p ON p.produto = v.produto
LEFT JOIN estoque.categoriasdeprodutos c ON c.categoriadeproduto = p.categoriadeproduto
LEFT JOIN ns.pessoas pe ON pe.id = v.detentor_id
LEFT JOIN ns.pessoasfisicas pf ON pf.pessoafisica = v.pessoafisica_id;

CREATE VIEW nsview.vw_ativoporproduto_locacoes AS
SELECT md5(concat_ws('|', estabelecimento, categoria, produto, situacao))::uuid AS id, estabelecimento, categoria, produto, situacao,
       count(*)::numeric AS qtd
FROM nsview.vw_ativopornumeroserie_locacoes
GROUP BY estabelecimento, categoria, produto, situacao;

CREATE VIEW nsview.vw_ativoporcategoria_locacoes AS
SELECT md5(concat_ws('|', estabelecimento, categoria, situacao))::uuid AS id, estabelecimento, categoria, situacao, count(*)::numeric AS qtd
FROM nsview.vw_ativopornumeroserie_locacoes
GROUP BY estabelecimento, categoria, situacao;
