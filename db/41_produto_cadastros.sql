-- Produto page, registers: local de estoque, categoria de produto (with its offer catalogue and
-- asset category), produto (its item, offer, sharing sets, stock places and attributes), grupo de
-- componente and componente, the item view the component screen picks from, and the reference
-- rows the product lookups (NCM, unidade, figura tributária) list.

-- Columns the equipment (servicos.objetosservicosbase), the stock item and the stock-group link
-- keep beyond those of db/20_*.sql.
ALTER TABLE servicos.objetosservicosbase
    ADD COLUMN tipo_id uuid, ADD COLUMN grupoempresarial_id uuid, ADD COLUMN precocompra numeric, ADD COLUMN observacao text,
    ADD COLUMN data_aquisicao timestamp, ADD COLUMN origem text, ADD COLUMN nota_fiscal text, ADD COLUMN importacao_hash text,
    ADD COLUMN id_conjunto_anexo uuid NOT NULL DEFAULT gen_random_uuid(), ADD COLUMN data_cadastro timestamp NOT NULL DEFAULT now();
ALTER TABLE estoque.itens ADD COLUMN codigobarra text;
ALTER TABLE locacoes.gruposdeestoqueslocaisdeestoques ADD COLUMN grupodeestoquelocaldeestoque uuid NOT NULL DEFAULT gen_random_uuid();
ALTER TABLE locacoes.lancamentomultiploativos ALTER COLUMN lastupdate SET DEFAULT now();


-- The key a new record gets: the one the screen generated, else a new one (an empty Guid is none).
CREATE FUNCTION estoque.chave_nova(p uuid) RETURNS uuid
LANGUAGE sql VOLATILE AS $$ SELECT coalesce(nullif(p, '00000000-0000-0000-0000-000000000000'), gen_random_uuid()) $$;

-- ---------------------------------------------------------------------------------------------
-- Local de estoque (LocalDeEstoque*API).
CREATE TYPE estoque.tp_api_localdeestoque AS (localdeestoque uuid, estabelecimento uuid, codigo text, nome text, expedicao bool, tipo int4);
CREATE TYPE estoque.tp_api_localdeestoqueexcluir AS (localdeestoque uuid);

CREATE FUNCTION estoque.localdeestoque_valida(p estoque.tp_api_localdeestoque) RETURNS text
LANGUAGE sql STABLE AS $$
    SELECT CASE WHEN p.estabelecimento IS NULL THEN 'O estabelecimento é obrigatório'
                WHEN EXISTS (SELECT 1 FROM estoque.locaisdeestoques WHERE codigo = p.codigo AND estabelecimento = p.estabelecimento
                             AND localdeestoque <> p.localdeestoque)
                THEN 'Já existe um local de estoque com o código ' || p.codigo || ' neste estabelecimento' END
$$;

CREATE FUNCTION estoque.api_localdeestoquenovo(p estoque.tp_api_localdeestoque) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_erro text;
BEGIN
    p.localdeestoque := estoque.chave_nova(p.localdeestoque);
    v_erro := estoque.localdeestoque_valida(p);
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    INSERT INTO estoque.locaisdeestoques (localdeestoque, codigo, nome, estabelecimento, expedicao, enderecodiferente, tipo)
    VALUES (p.localdeestoque, p.codigo, p.nome, p.estabelecimento, coalesce(p.expedicao, false), false, coalesce(p.tipo, 0));
    RETURN ns.api_resultado_ok(p.localdeestoque::text);
END $$;

CREATE FUNCTION estoque.api_localdeestoquealterar(p estoque.tp_api_localdeestoque) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_erro text := estoque.localdeestoque_valida(p);
BEGIN
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    UPDATE estoque.locaisdeestoques SET codigo = p.codigo, nome = p.nome, estabelecimento = p.estabelecimento,
           expedicao = coalesce(p.expedicao, false), tipo = coalesce(p.tipo, 0)
    WHERE localdeestoque = p.localdeestoque;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Local de estoque não encontrado'); END IF;
    RETURN ns.api_resultado_ok(p.localdeestoque::text);
END $$;

CREATE FUNCTION estoque.api_localdeestoqueexcluir(p estoque.tp_api_localdeestoqueexcluir) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    IF EXISTS (SELECT 1 FROM servicos.objetosservicosbase WHERE localdeestoque = p.localdeestoque) THEN
        RETURN ns.api_resultado_erro('O local de estoque possui equipamentos e não pode ser excluído');
    END IF;
    IF EXISTS (SELECT 1 FROM servicos.movimentos WHERE p.localdeestoque IN (localdeestoque_origem, localdeestoque_destino)) THEN
        RETURN ns.api_resultado_erro('O local de estoque possui movimentos e não pode ser excluído');
    END IF;
    DELETE FROM locacoes.gruposdeestoqueslocaisdeestoques WHERE localdeestoque = p.localdeestoque;
    DELETE FROM estoque.produtosenderecos WHERE localdeestoque = p.localdeestoque;
    DELETE FROM estoque.locaisdeestoques WHERE localdeestoque = p.localdeestoque;
    RETURN ns.api_resultado_ok(p.localdeestoque::text);
END $$;

-- ---------------------------------------------------------------------------------------------
-- Categoria de produto (CategoriaProduto*API): a rental category; the duplicar* flags also keep an
-- offer catalogue (servicos.catalogosdeofertas) and an asset category (servicos.tiposobjetosservicos)
-- of the same code under the parent's ones. The screen stamps the grupo empresarial after a save.
CREATE TYPE estoque.tp_api_categoriadeprodutos AS (id uuid, codigo text, descricao text, complementarcodigoproduto bool,
    sigla text, categoriasuperior uuid, figuratributaria uuid, ncm text, controlaestoque bool, quantidademinima numeric,
    quantidademaxima numeric, quantidadealerta numeric, dimensaohorizontal text, dimensaovertical text,
    duplicarparacatalogodeoferta bool, duplicarparacategoriadeativo bool);
CREATE TYPE estoque.tp_api_categoriadeprodutosexcluir AS (id uuid);

CREATE FUNCTION estoque.categoriadeprodutos_duplica(p estoque.tp_api_categoriadeprodutos) RETURNS void
LANGUAGE plpgsql AS $$
DECLARE v_grupo uuid := (SELECT id_grupo_empresarial FROM estoque.categoriasdeprodutos WHERE categoriadeproduto = p.id);
BEGIN
    IF coalesce(p.duplicarparacatalogodeoferta, false) THEN
        UPDATE servicos.catalogosdeofertas SET codigo = p.codigo, descricao = p.descricao,
               catalogodeoferta_pai = (SELECT catalogodeoferta FROM servicos.catalogosdeofertas WHERE categoriadeproduto = p.categoriasuperior LIMIT 1)
        WHERE categoriadeproduto = p.id;
        IF NOT FOUND THEN
            INSERT INTO servicos.catalogosdeofertas (codigo, descricao, id_grupoempresarial, catalogodeoferta_pai, tipo, categoriadeproduto)
            VALUES (p.codigo, p.descricao, v_grupo,
                    (SELECT catalogodeoferta FROM servicos.catalogosdeofertas WHERE categoriadeproduto = p.categoriasuperior LIMIT 1), 0, p.id);
        END IF;
    END IF;
    IF coalesce(p.duplicarparacategoriadeativo, false) THEN
        UPDATE servicos.tiposobjetosservicos SET codigo = p.codigo, descricao = p.descricao,
               tipoobjetoservico_pai = (SELECT tipoobjetoservico FROM servicos.tiposobjetosservicos WHERE categoriadeproduto = p.categoriasuperior LIMIT 1)
        WHERE categoriadeproduto = p.id;
        IF NOT FOUND THEN
            INSERT INTO servicos.tiposobjetosservicos (codigo, descricao, bloqueado, integradocomcontabil, tipo, usamodelo, usagarantia,
                                                      usanumeroserie, categoriadeproduto, tipoobjetoservico_pai)
            VALUES (p.codigo, p.descricao, false, 0, 0, false, false, true, p.id,
                    (SELECT tipoobjetoservico FROM servicos.tiposobjetosservicos WHERE categoriadeproduto = p.categoriasuperior LIMIT 1));
        END IF;
    END IF;
END $$;

CREATE FUNCTION estoque.categoriadeprodutos_valida(p estoque.tp_api_categoriadeprodutos) RETURNS text
LANGUAGE sql STABLE AS $$
    SELECT CASE WHEN p.categoriasuperior = p.id THEN 'Náo é permitido cadastrar uma categoria como pai dela mesma'
                WHEN EXISTS (SELECT 1 FROM estoque.categoriasdeprodutos WHERE codigo = p.codigo AND categoriadeproduto <> p.id AND locacao)
                THEN 'Já existe uma categoria com o código ' || p.codigo END
$$;

CREATE FUNCTION estoque.api_categoriadeprodutosnovo_v2(p estoque.tp_api_categoriadeprodutos) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_erro text;
BEGIN
    p.id := estoque.chave_nova(p.id);
    v_erro := estoque.categoriadeprodutos_valida(p);
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    INSERT INTO estoque.categoriasdeprodutos (categoriadeproduto, codigo, descricao, categoriasuperior, locacao, completarcodigoproduto, sigla,
                                              id_grupo_empresarial)
    VALUES (p.id, p.codigo, p.descricao, p.categoriasuperior, true, coalesce(p.complementarcodigoproduto, false), p.sigla,
            (SELECT id_grupo_empresarial FROM estoque.categoriasdeprodutos WHERE categoriadeproduto = p.categoriasuperior));
    PERFORM estoque.categoriadeprodutos_duplica(p);
    RETURN ns.api_resultado_ok(p.id::text);
END $$;

CREATE FUNCTION estoque.api_categoriadeprodutosalterar_v2(p estoque.tp_api_categoriadeprodutos) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_erro text := estoque.categoriadeprodutos_valida(p);
BEGIN
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    UPDATE estoque.categoriasdeprodutos SET codigo = p.codigo, descricao = p.descricao, categoriasuperior = p.categoriasuperior,
           completarcodigoproduto = coalesce(p.complementarcodigoproduto, false), sigla = p.sigla
    WHERE categoriadeproduto = p.id;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Categoria não encontrada'); END IF;
    PERFORM estoque.categoriadeprodutos_duplica(p);
    RETURN ns.api_resultado_ok(p.id::text);
END $$;

CREATE FUNCTION estoque.api_categoriadeprodutosexcluir(p estoque.tp_api_categoriadeprodutosexcluir) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    IF EXISTS (SELECT 1 FROM estoque.categoriasdeprodutos WHERE categoriasuperior = p.id) THEN
        RETURN ns.api_resultado_erro('A categoria possui subcategorias e não pode ser excluída');
    END IF;
    IF EXISTS (SELECT 1 FROM estoque.produtos WHERE categoriadeproduto = p.id) THEN
        RETURN ns.api_resultado_erro('A categoria possui produtos e não pode ser excluída');
    END IF;
    DELETE FROM servicos.catalogosdeofertas c WHERE c.categoriadeproduto = p.id
        AND NOT EXISTS (SELECT 1 FROM servicos.servicoscatalogo o WHERE o.catalogooferta = c.catalogodeoferta);
    DELETE FROM servicos.tiposobjetosservicos t WHERE t.categoriadeproduto = p.id
        AND NOT EXISTS (SELECT 1 FROM servicos.objetosservicosbase b WHERE b.tipo_id = t.tipoobjetoservico);
    DELETE FROM estoque.categoriasdeprodutos WHERE categoriadeproduto = p.id;
    RETURN ns.api_resultado_ok(p.id::text);
END $$;

-- CategoriaProdutoAnaliticoEntity: the rental categories that have no subcategory (products go there).
CREATE VIEW locacoes.vw_categoriasdeprodutos AS
SELECT c.categoriadeproduto, c.codigo, c.descricao, c.categoriasuperior, c.locacao, c.completarcodigoproduto, c.sigla, c.id_grupo_empresarial
FROM estoque.categoriasdeprodutos c
WHERE c.locacao AND NOT EXISTS (SELECT 1 FROM estoque.categoriasdeprodutos f WHERE f.categoriasuperior = c.categoriadeproduto);

-- ---------------------------------------------------------------------------------------------
-- Produto (Produto*API, "_expedicao": the rental products). A product gets its stock item
-- (estoque.itens), the sharing sets it was saved in (ns.conjuntosprodutos, which the browser filters
-- by) and, with geraroferta, an offer in its category's catalogue with one billing item
-- (servicos.servicoscatalogo, servicos.servicos, servicos.servicoscatalogoitens), in the service sets of
-- the establishments of its sets (ns.conjuntosservicos, which the billing item lookups filter by).
CREATE TYPE estoque.tp_api_produto AS (produto uuid, codigo text, especificacao text, tipi text, categoriadeproduto uuid,
    geraroferta bool, figuratributaria uuid, entidadecompartilhadora ns.tp_entidadecompartilhadora[], unidade uuid,
    precovenda float8, volume_pesobruto float8, volume_pesoliquido float8, valor_indenizacao float8, controlaativolocacao bool);
CREATE TYPE estoque.tp_api_produtoexcluir AS (produto uuid);

CREATE FUNCTION estoque.produto_valida(p estoque.tp_api_produto) RETURNS text
LANGUAGE sql STABLE AS $$
    SELECT CASE WHEN p.categoriadeproduto IS NULL THEN 'A categoria é obrigatória'
                WHEN coalesce(p.codigo, '') = '' THEN 'O código é obrigatório'
                WHEN EXISTS (SELECT 1 FROM estoque.produtos WHERE codigo = p.codigo AND produto <> p.produto)
                THEN 'Já existe um produto com o código ' || p.codigo
                WHEN coalesce(p.controlaativolocacao, false) = false
                     AND EXISTS (SELECT 1 FROM servicos.objetosservicosbase WHERE produto = p.produto)
                THEN 'O produto possui equipamentos e precisa controlar equipamento' END
$$;

-- Keeps the product's item, sharing sets and offer in step with it.
CREATE FUNCTION estoque.produto_complementa(p estoque.tp_api_produto) RETURNS void
LANGUAGE plpgsql AS $$
DECLARE v_item uuid := (SELECT id FROM estoque.itens WHERE produto = p.produto LIMIT 1);
        v_oferta uuid := (SELECT servicocatalogo FROM servicos.servicoscatalogo WHERE produto = p.produto LIMIT 1);
        v_servico uuid;
BEGIN
    IF v_item IS NULL THEN
        INSERT INTO estoque.itens (produto) VALUES (p.produto) RETURNING id INTO v_item;
    END IF;
    INSERT INTO ns.conjuntosprodutos (conjunto, registro)
    SELECT e.entidadecompartilhadora::uuid, p.produto FROM unnest(p.entidadecompartilhadora) e
    WHERE e.tipo = 3 AND NOT EXISTS (SELECT 1 FROM ns.conjuntosprodutos c WHERE c.conjunto = e.entidadecompartilhadora::uuid AND c.registro = p.produto);
    IF v_oferta IS NOT NULL THEN
        UPDATE servicos.servicoscatalogo SET codigo = p.codigo, descricao = p.especificacao,
               catalogooferta = (SELECT catalogodeoferta FROM servicos.catalogosdeofertas WHERE categoriadeproduto = p.categoriadeproduto LIMIT 1)
        WHERE servicocatalogo = v_oferta;
        UPDATE servicos.servicos SET descricao = p.especificacao WHERE produto = p.produto;
    ELSIF coalesce(p.geraroferta, false) THEN
        INSERT INTO servicos.servicoscatalogo (codigo, descricao, catalogooferta, tipo, id_item, produto)
        VALUES (p.codigo, p.especificacao, (SELECT catalogodeoferta FROM servicos.catalogosdeofertas WHERE categoriadeproduto = p.categoriadeproduto LIMIT 1),
                0, v_item, p.produto)
        RETURNING servicocatalogo INTO v_oferta;
        INSERT INTO servicos.servicos (produto, servico, descricao, valor, geracobranca)
        VALUES (p.produto, p.codigo, p.especificacao, p.precovenda, 1) RETURNING id INTO v_servico;
        INSERT INTO ns.conjuntosservicos (conjunto, registro)
        SELECT ns.conjuntos_correspondentes(ARRAY(SELECT conjunto FROM ns.conjuntosprodutos WHERE registro = p.produto), 3), v_servico;
        INSERT INTO servicos.servicoscatalogoitens (servicocatalogo, itemfaturamento, quantidade, valorbase, finalidade)
        VALUES (v_oferta, v_servico, 1, coalesce(p.precovenda, 0), 0);
    END IF;
END $$;

CREATE FUNCTION estoque.api_produtonovo_expedicao(p estoque.tp_api_produto) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_erro text;
BEGIN
    p.produto := estoque.chave_nova(p.produto);
    v_erro := estoque.produto_valida(p);
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    INSERT INTO estoque.produtos (produto, codigo, especificacao, tipi, categoriadeproduto, figuratributaria, unidadedemedida, precovenda,
                                  locacao, volume_pesobruto, volume_pesoliquido, valor_indenizacao, controlaativolocacao)
    VALUES (p.produto, p.codigo, p.especificacao, p.tipi, p.categoriadeproduto, p.figuratributaria, p.unidade, coalesce(p.precovenda, 0),
            true, p.volume_pesobruto, p.volume_pesoliquido, p.valor_indenizacao, coalesce(p.controlaativolocacao, false));
    PERFORM estoque.produto_complementa(p);
    RETURN ns.api_resultado_ok(p.produto::text);
END $$;

CREATE FUNCTION estoque.api_produtoalterar_expedicao(p estoque.tp_api_produto) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_erro text := estoque.produto_valida(p);
BEGIN
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    UPDATE estoque.produtos SET codigo = p.codigo, especificacao = p.especificacao, tipi = p.tipi, categoriadeproduto = p.categoriadeproduto,
           figuratributaria = p.figuratributaria, unidadedemedida = p.unidade, precovenda = coalesce(p.precovenda, 0),
           volume_pesobruto = p.volume_pesobruto, volume_pesoliquido = p.volume_pesoliquido, valor_indenizacao = p.valor_indenizacao,
           controlaativolocacao = coalesce(p.controlaativolocacao, false)
    WHERE produto = p.produto;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Produto não encontrado'); END IF;
    PERFORM estoque.produto_complementa(p);
    RETURN ns.api_resultado_ok(p.produto::text);
END $$;

CREATE FUNCTION estoque.api_produtoexcluir_expedicao(p estoque.tp_api_produtoexcluir) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    IF EXISTS (SELECT 1 FROM servicos.objetosservicosbase WHERE produto = p.produto) THEN
        RETURN ns.api_resultado_erro('O produto possui equipamentos e não pode ser excluído');
    END IF;
    IF EXISTS (SELECT 1 FROM servicos.movimentositens WHERE produto = p.produto)
       OR EXISTS (SELECT 1 FROM locacoes.enviosprodutos WHERE produto_id = p.produto) THEN
        RETURN ns.api_resultado_erro('O produto possui movimentações e não pode ser excluído');
    END IF;
    DELETE FROM servicos.servicoscatalogoitens WHERE servicocatalogo IN (SELECT servicocatalogo FROM servicos.servicoscatalogo WHERE produto = p.produto);
    DELETE FROM servicos.servicoscatalogo WHERE produto = p.produto;
    DELETE FROM ns.conjuntosservicos WHERE registro IN (SELECT id FROM servicos.servicos WHERE produto = p.produto);
    DELETE FROM servicos.servicos WHERE produto = p.produto;
    DELETE FROM estoque.atributos WHERE id_produto = p.produto;
    DELETE FROM estoque.produtosenderecos WHERE produto = p.produto;
    DELETE FROM ns.conjuntosprodutos WHERE registro = p.produto;
    DELETE FROM estoque.itens WHERE produto = p.produto;
    DELETE FROM estoque.produtos WHERE produto = p.produto;
    RETURN ns.api_resultado_ok(p.produto::text);
END $$;

-- ItemEntity: the stock items of the rental products (the component screen's "Produto").
CREATE VIEW estoque.vw_itens_locacao AS
SELECT i.id, p.codigo AS item, p.especificacao, p.tipi, i.codigobarra, c.id_grupo_empresarial AS id_grupo, i.produto
FROM estoque.itens i
JOIN estoque.produtos p ON p.produto = i.produto
LEFT JOIN estoque.categoriasdeprodutos c ON c.categoriadeproduto = p.categoriadeproduto
WHERE p.locacao;

-- Locais de estoque of a product (ProdutoEndereco*API): one of them may be the default.
CREATE TYPE estoque.tp_api_produtoendereco AS (produtoendereco uuid, localdeestoque uuid, produto uuid, padrao bool);
CREATE TYPE estoque.tp_api_produtoenderecoexcluir AS (produtoendereco uuid);

CREATE FUNCTION estoque.produtoendereco_salva(p estoque.tp_api_produtoendereco) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    IF p.localdeestoque IS NULL THEN RETURN ns.api_resultado_erro('O local de estoque é obrigatório'); END IF;
    IF EXISTS (SELECT 1 FROM estoque.produtosenderecos WHERE produto = p.produto AND localdeestoque = p.localdeestoque
               AND produtoendereco <> p.produtoendereco) THEN
        RETURN ns.api_resultado_erro('O local de estoque já está associado ao produto');
    END IF;
    IF coalesce(p.padrao, false) THEN
        UPDATE estoque.produtosenderecos SET padrao = false, lastupdate = now() WHERE produto = p.produto AND produtoendereco <> p.produtoendereco;
    END IF;
    UPDATE estoque.produtosenderecos SET localdeestoque = p.localdeestoque, padrao = coalesce(p.padrao, false), lastupdate = now()
    WHERE produtoendereco = p.produtoendereco;
    IF NOT FOUND THEN
        INSERT INTO estoque.produtosenderecos (produtoendereco, localdeestoque, produto, padrao, lastupdate)
        VALUES (p.produtoendereco, p.localdeestoque, p.produto, coalesce(p.padrao, false), now());
    END IF;
    RETURN ns.api_resultado_ok(p.produtoendereco::text);
END $$;

CREATE FUNCTION estoque.api_produtoendereconovo(p estoque.tp_api_produtoendereco) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    p.produtoendereco := estoque.chave_nova(p.produtoendereco);
    RETURN estoque.produtoendereco_salva(p);
END $$;

CREATE FUNCTION estoque.api_produtoenderecoalterar(p estoque.tp_api_produtoendereco) RETURNS ns.api_resultado
LANGUAGE sql AS $$ SELECT estoque.produtoendereco_salva(p) $$;

CREATE FUNCTION estoque.api_produtoenderecoexcluir(p estoque.tp_api_produtoenderecoexcluir) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM estoque.produtosenderecos WHERE produtoendereco = p.produtoendereco;
    RETURN ns.api_resultado_ok(p.produtoendereco::text);
END $$;

-- Atributos of a product (Atributo*API): a component of a group the equipment must say, or a
-- statement it must affirm.
CREATE TYPE estoque.tp_api_atributo AS (atributo uuid, id_grupocomponente uuid, descricao text, id_produto uuid, id_grupoempresarial uuid,
    tipo int4, obrigatorio bool, bloqueado bool);
CREATE TYPE estoque.tp_api_atributoexcluir AS (atributo uuid);

CREATE FUNCTION estoque.atributo_valida(p estoque.tp_api_atributo) RETURNS text
LANGUAGE sql STABLE AS $$
    SELECT CASE WHEN p.id_produto IS NULL THEN 'O produto é obrigatório'
                WHEN p.tipo = 0 AND p.id_grupocomponente IS NULL THEN 'O grupo de componete é obrigatório'
                WHEN p.tipo = 1 AND coalesce(p.descricao, '') = '' THEN 'A descrição da afirmação é obrigatória.' END
$$;

CREATE FUNCTION estoque.api_atributonovo(p estoque.tp_api_atributo) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_erro text;
BEGIN
    p.atributo := estoque.chave_nova(p.atributo);
    v_erro := estoque.atributo_valida(p);
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    INSERT INTO estoque.atributos (atributo, id_grupocomponente, descricao, id_produto, id_grupoempresarial, tipo, obrigatorio, bloqueado)
    VALUES (p.atributo, p.id_grupocomponente, p.descricao, p.id_produto, p.id_grupoempresarial, coalesce(p.tipo, 0),
            coalesce(p.obrigatorio, false), coalesce(p.bloqueado, false));
    RETURN ns.api_resultado_ok(p.atributo::text);
END $$;

CREATE FUNCTION estoque.api_atributoalterar(p estoque.tp_api_atributo) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_erro text := estoque.atributo_valida(p);
BEGIN
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    UPDATE estoque.atributos SET id_grupocomponente = p.id_grupocomponente, descricao = p.descricao, id_produto = p.id_produto,
           id_grupoempresarial = p.id_grupoempresarial, tipo = coalesce(p.tipo, 0), obrigatorio = coalesce(p.obrigatorio, false),
           bloqueado = coalesce(p.bloqueado, false)
    WHERE atributo = p.atributo;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Atributo não encontrado'); END IF;
    RETURN ns.api_resultado_ok(p.atributo::text);
END $$;

CREATE FUNCTION estoque.api_atributoexcluir(p estoque.tp_api_atributoexcluir) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM estoque.ativos_atributos WHERE id_atributo = p.atributo;
    DELETE FROM estoque.atributos WHERE atributo = p.atributo;
    RETURN ns.api_resultado_ok(p.atributo::text);
END $$;

-- What an equipment says of its product's attributes (AtivoAtributo*API, nested in the equipment
-- and bulk-entry APIs): kept under the equipment's (or the bulk entry's) key.
CREATE TYPE estoque.tp_api_ativoatributo AS (ativoatributo uuid, objetoservico uuid, id_atributo uuid, id_componente uuid, afirmacao bool);

CREATE FUNCTION estoque.ativoatributos_salva(p_objetoservico uuid, p_atributos estoque.tp_api_ativoatributo[]) RETURNS void
LANGUAGE plpgsql AS $$
DECLARE a estoque.tp_api_ativoatributo;
BEGIN
    FOREACH a IN ARRAY coalesce(p_atributos, '{}') LOOP
        UPDATE estoque.ativos_atributos SET id_atributo = a.id_atributo, id_componente = a.id_componente,
               afirmacao = coalesce(a.afirmacao, false), lastupdate = now()
        WHERE objetoservico = p_objetoservico AND (ativoatributo = a.ativoatributo OR id_atributo = a.id_atributo);
        IF NOT FOUND THEN
            INSERT INTO estoque.ativos_atributos (ativoatributo, objetoservico, id_atributo, id_componente, afirmacao, lastupdate)
            VALUES (estoque.chave_nova(a.ativoatributo), p_objetoservico, a.id_atributo, a.id_componente, coalesce(a.afirmacao, false), now());
        END IF;
    END LOOP;
END $$;

CREATE TYPE estoque.tp_api_ativoatributoexcluir AS (ativoatributo uuid);

CREATE FUNCTION estoque.api_ativoatributoexcluir(p estoque.tp_api_ativoatributoexcluir) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM estoque.ativos_atributos WHERE ativoatributo = p.ativoatributo;
    RETURN ns.api_resultado_ok(p.ativoatributo::text);
END $$;

-- ---------------------------------------------------------------------------------------------
-- Grupo de componente and componente (servicos.api_grupodecomponente*, api_componente*).
CREATE TYPE servicos.tp_api_grupodecomponente AS (grupodecomponente uuid, codigo text, descricao text, id_grupoempresarial uuid);
CREATE TYPE servicos.tp_api_grupodecomponenteexcluir AS (grupodecomponente uuid);

CREATE FUNCTION servicos.grupodecomponente_valida(p servicos.tp_api_grupodecomponente) RETURNS text
LANGUAGE sql STABLE AS $$
    SELECT CASE WHEN coalesce(p.codigo, '') = '' THEN 'O código é obrigatório'
                WHEN EXISTS (SELECT 1 FROM servicos.gruposdecomponentes WHERE codigo = p.codigo AND id_grupoempresarial = p.id_grupoempresarial
                             AND grupodecomponente <> p.grupodecomponente)
                THEN 'Já existe um grupo de componente com o código ' || p.codigo END
$$;

CREATE FUNCTION servicos.api_grupodecomponentenovo(p servicos.tp_api_grupodecomponente) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_erro text;
BEGIN
    p.grupodecomponente := estoque.chave_nova(p.grupodecomponente);
    v_erro := servicos.grupodecomponente_valida(p);
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    INSERT INTO servicos.gruposdecomponentes (grupodecomponente, codigo, descricao, id_grupoempresarial)
    VALUES (p.grupodecomponente, p.codigo, p.descricao, p.id_grupoempresarial);
    RETURN ns.api_resultado_ok(p.grupodecomponente::text);
END $$;

CREATE FUNCTION servicos.api_grupodecomponentealterar(p servicos.tp_api_grupodecomponente) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_erro text := servicos.grupodecomponente_valida(p);
BEGIN
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    UPDATE servicos.gruposdecomponentes SET codigo = p.codigo, descricao = p.descricao, id_grupoempresarial = p.id_grupoempresarial
    WHERE grupodecomponente = p.grupodecomponente;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Grupo de componente não encontrado'); END IF;
    RETURN ns.api_resultado_ok(p.grupodecomponente::text);
END $$;

CREATE FUNCTION servicos.api_grupodecomponenteexcluir(p servicos.tp_api_grupodecomponenteexcluir) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    IF EXISTS (SELECT 1 FROM servicos.componentes WHERE grupodecomponente = p.grupodecomponente)
       OR EXISTS (SELECT 1 FROM estoque.atributos WHERE id_grupocomponente = p.grupodecomponente) THEN
        RETURN ns.api_resultado_erro('O grupo de componente está em uso e não pode ser excluído');
    END IF;
    DELETE FROM servicos.gruposdecomponentes WHERE grupodecomponente = p.grupodecomponente;
    RETURN ns.api_resultado_ok(p.grupodecomponente::text);
END $$;

CREATE TYPE servicos.tp_api_componente AS (componente uuid, codigo text, descricao text, catalogooferta uuid, grupodecomponente uuid,
    id_grupoempresarial uuid, id_item uuid);
CREATE TYPE servicos.tp_api_componenteexcluir AS (componente uuid);

CREATE FUNCTION servicos.componente_valida(p servicos.tp_api_componente) RETURNS text
LANGUAGE sql STABLE AS $$
    SELECT CASE WHEN coalesce(p.codigo, '') = '' THEN 'O código é obrigatório'
                WHEN p.grupodecomponente IS NULL THEN 'O grupo de componente é obrigatório'
                WHEN EXISTS (SELECT 1 FROM servicos.componentes WHERE codigo = p.codigo AND id_grupoempresarial = p.id_grupoempresarial
                             AND componente <> p.componente)
                THEN 'Já existe um componente com o código ' || p.codigo END
$$;

CREATE FUNCTION servicos.api_componentenovo(p servicos.tp_api_componente) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_erro text;
BEGIN
    p.componente := estoque.chave_nova(p.componente);
    v_erro := servicos.componente_valida(p);
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    INSERT INTO servicos.componentes (componente, id_grupoempresarial, grupodecomponente, catalogooferta, id_item, codigo, descricao)
    VALUES (p.componente, p.id_grupoempresarial, p.grupodecomponente, p.catalogooferta, p.id_item, p.codigo, p.descricao);
    RETURN ns.api_resultado_ok(p.componente::text);
END $$;

CREATE FUNCTION servicos.api_componentealterar(p servicos.tp_api_componente) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_erro text := servicos.componente_valida(p);
BEGIN
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    UPDATE servicos.componentes SET id_grupoempresarial = p.id_grupoempresarial, grupodecomponente = p.grupodecomponente,
           catalogooferta = p.catalogooferta, id_item = p.id_item, codigo = p.codigo, descricao = p.descricao
    WHERE componente = p.componente;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Componente não encontrado'); END IF;
    RETURN ns.api_resultado_ok(p.componente::text);
END $$;

CREATE FUNCTION servicos.api_componenteexcluir(p servicos.tp_api_componenteexcluir) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    IF EXISTS (SELECT 1 FROM estoque.ativos_atributos WHERE id_componente = p.componente) THEN
        RETURN ns.api_resultado_erro('O componente está informado em equipamentos e não pode ser excluído');
    END IF;
    DELETE FROM servicos.componentes WHERE componente = p.componente;
    RETURN ns.api_resultado_ok(p.componente::text);
END $$;

-- ---------------------------------------------------------------------------------------------
-- Reference rows of the product lookups: NCM, unidade and figura
-- tributária; a starting set, not the official tables.
INSERT INTO ns.tipi (ncm, descricao) VALUES
    ('73084000', 'Equipamentos para andaimes, para armações (cofragens) e para escoramentos'),
    ('84743200', 'Máquinas para misturar matérias minerais com betume'),
    ('84292090', 'Outras niveladoras'),
    ('94032000', 'Outros móveis de metal');

INSERT INTO estoque.unidades (unidade, codigo, descricao, decimais, id_grupo) VALUES
    ('6f1d6a52-3c1e-4c7a-9a35-0b6f0e1d2b01', 'UN', 'Unidade', 0, '6f1d6a52-3c1e-4c7a-9a35-0b6f0e1d2a01'),
    ('6f1d6a52-3c1e-4c7a-9a35-0b6f0e1d2b02', 'PC', 'Peça', 0, '6f1d6a52-3c1e-4c7a-9a35-0b6f0e1d2a01'),
    ('6f1d6a52-3c1e-4c7a-9a35-0b6f0e1d2b03', 'M', 'Metro', 2, '6f1d6a52-3c1e-4c7a-9a35-0b6f0e1d2a01');

INSERT INTO estoque.figurastributarias (figuratributaria, codigo, descricao) VALUES
    ('6f1d6a52-3c1e-4c7a-9a35-0b6f0e1d2b11', '01', 'Locação de bens móveis'),
    ('6f1d6a52-3c1e-4c7a-9a35-0b6f0e1d2b12', '02', 'Remessa em locação');
