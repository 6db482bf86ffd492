-- Price tables (Tabelas de Preço: Por Produto, Por Categoria) and delivery price tables (Tabelas
-- Preço de Entrega): their items, versions (Reajustes) and the copy of a table.

-- Items of a product price table. Each item belongs to a version of its table (id_versao); items
-- typed before any version belong to none. The current version is the newest one already in force.
CREATE TABLE locacoes.tabelas_de_precos_itens (
    id uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    id_tabela_de_preco uuid NOT NULL REFERENCES crm.tabelas_de_precos ON DELETE CASCADE,
    id_versao uuid REFERENCES locacoes.tabelas_de_precos_versoes ON DELETE CASCADE,
    id_catalogo_de_oferta uuid,
    id_oferta uuid,
    id_item_de_faturamento uuid,
    valor_locacao numeric NOT NULL DEFAULT 0,
    valor_venda numeric NOT NULL DEFAULT 0,
    lastupdate timestamp NOT NULL DEFAULT now()
);

CREATE FUNCTION locacoes.tabela_de_preco_versao_atual(p_tabela uuid) RETURNS uuid
LANGUAGE sql STABLE AS $$
    SELECT id FROM locacoes.tabelas_de_precos_versoes
    WHERE id_tabela_de_preco = p_tabela AND vigencia <= now() ORDER BY vigencia DESC LIMIT 1
$$;

CREATE VIEW locacoes.vw_tabelas_de_precos_itens_versao_atual AS
    SELECT i.id, i.id_tabela_de_preco, i.id_catalogo_de_oferta, i.id_oferta, i.id_item_de_faturamento,
           i.lastupdate, i.valor_locacao, i.valor_venda
    FROM locacoes.tabelas_de_precos_itens i
    WHERE i.id_versao IS NOT DISTINCT FROM locacoes.tabela_de_preco_versao_atual(i.id_tabela_de_preco);

-- TabelaDePreco*API (Por Produto).
CREATE TYPE crm.tp_api_tabeladepreco AS (id uuid, id_grupoempresarial uuid, codigo text, descricao text, id_cliente uuid, tipo int4);
CREATE TYPE crm.tp_api_tabeladeprecoexcluir AS (id uuid);

CREATE FUNCTION crm.api_tabeladepreconovo(p crm.tp_api_tabeladepreco) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(ns.id_informado(p.id), gen_random_uuid());
BEGIN
    INSERT INTO crm.tabelas_de_precos (id, id_grupoempresarial, id_cliente, tipo, codigo, descricao)
    VALUES (v_id, p.id_grupoempresarial, ns.id_informado(p.id_cliente), p.tipo, p.codigo, p.descricao);
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION crm.api_tabeladeprecoalterar(p crm.tp_api_tabeladepreco) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    UPDATE crm.tabelas_de_precos SET id_grupoempresarial = p.id_grupoempresarial, id_cliente = ns.id_informado(p.id_cliente),
        tipo = p.tipo, codigo = p.codigo, descricao = p.descricao
    WHERE id = p.id;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Tabela de preço não encontrada'); END IF;
    RETURN ns.api_resultado_ok(p.id::text);
END $$;

CREATE FUNCTION crm.api_tabeladeprecoexcluir(p crm.tp_api_tabeladeprecoexcluir) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    IF EXISTS (SELECT 1 FROM crm.negocios WHERE id_tabela_de_preco = p.id) THEN
        RETURN ns.api_resultado_erro('A tabela de preço está em uso em pedidos e não pode ser excluída');
    END IF;
    DELETE FROM locacoes.tabelas_de_precos_versoes WHERE id_tabela_de_preco = p.id;
    DELETE FROM crm.tabelas_de_precos WHERE id = p.id;
    RETURN ns.api_resultado_ok(p.id::text);
END $$;

-- TabelaDePrecoItem*API: an item typed on the table goes into the version in force. The Itens tab
-- sends only the billing item: the offer is then the catalogue offer holding it, with its catalogue.
CREATE TYPE crm.tp_api_tabeladeprecoitem AS (id uuid, id_tabela_de_preco uuid, id_catalogo_de_oferta uuid, id_oferta uuid,
    id_oferta_item_faturamento uuid, id_item_de_faturamento uuid, valor numeric);
CREATE TYPE crm.tp_api_tabeladeprecoitemexcluir AS (id uuid);

CREATE FUNCTION crm.api_tabeladeprecoitemnovo(p crm.tp_api_tabeladeprecoitem) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(ns.id_informado(p.id), gen_random_uuid());
        v_oferta uuid := coalesce(ns.id_informado(p.id_oferta),
            (SELECT servicocatalogo FROM servicos.servicoscatalogoitens WHERE itemfaturamento = p.id_item_de_faturamento LIMIT 1));
BEGIN
    INSERT INTO locacoes.tabelas_de_precos_itens (id, id_tabela_de_preco, id_versao, id_catalogo_de_oferta, id_oferta,
        id_item_de_faturamento, valor_locacao)
    VALUES (v_id, p.id_tabela_de_preco, locacoes.tabela_de_preco_versao_atual(p.id_tabela_de_preco), coalesce(ns.id_informado(p.id_catalogo_de_oferta),
        (SELECT catalogooferta FROM servicos.servicoscatalogo WHERE servicocatalogo = v_oferta)),
        v_oferta, ns.id_informado(p.id_item_de_faturamento), coalesce(p.valor, 0));
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION crm.api_tabeladeprecoitemalterar(p crm.tp_api_tabeladeprecoitem) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_oferta uuid := coalesce(ns.id_informado(p.id_oferta),
            (SELECT servicocatalogo FROM servicos.servicoscatalogoitens WHERE itemfaturamento = p.id_item_de_faturamento LIMIT 1));
BEGIN
    UPDATE locacoes.tabelas_de_precos_itens SET id_catalogo_de_oferta = coalesce(ns.id_informado(p.id_catalogo_de_oferta),
        (SELECT catalogooferta FROM servicos.servicoscatalogo WHERE servicocatalogo = v_oferta)),
        id_oferta = v_oferta, id_item_de_faturamento = ns.id_informado(p.id_item_de_faturamento),
        valor_locacao = coalesce(p.valor, 0), lastupdate = now()
    WHERE id = p.id;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Item da tabela de preço não encontrado'); END IF;
    RETURN ns.api_resultado_ok(p.id::text);
END $$;

CREATE FUNCTION crm.api_tabeladeprecoitemexcluir(p crm.tp_api_tabeladeprecoitemexcluir) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM locacoes.tabelas_de_precos_itens WHERE id = p.id;
    RETURN ns.api_resultado_ok(p.id::text);
END $$;

-- TabelaDePrecoVersao*API (Reajustes): a new version in force from vigencia with the items sent
-- (new ids, new prices). reajustar_existantes also moves the rental value of the items of the
-- contracts of orders priced by this table to the new prices.
CREATE TYPE locacoes.tp_api_tabeladeprecoversao AS (id uuid, id_tabela_de_preco uuid, vigencia timestamp, aumento numeric,
    reajustar_existantes bool, itens crm.tp_api_tabeladeprecoitem[]);
CREATE TYPE locacoes.tp_api_tabeladeprecoversaoexcluir AS (id uuid);

CREATE FUNCTION locacoes.api_tabeladeprecoversaonovo(p locacoes.tp_api_tabeladeprecoversao) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(ns.id_informado(p.id), gen_random_uuid());
BEGIN
    IF NOT EXISTS (SELECT 1 FROM crm.tabelas_de_precos WHERE id = p.id_tabela_de_preco) THEN
        RETURN ns.api_resultado_erro('Tabela de preço não encontrada');
    END IF;
    INSERT INTO locacoes.tabelas_de_precos_versoes (id, id_tabela_de_preco, vigencia, aumento, reajustar_existentes)
    VALUES (v_id, p.id_tabela_de_preco, p.vigencia, p.aumento, p.reajustar_existantes);
    INSERT INTO locacoes.tabelas_de_precos_itens (id, id_tabela_de_preco, id_versao, id_catalogo_de_oferta, id_oferta,
        id_item_de_faturamento, valor_locacao)
    SELECT coalesce(ns.id_informado(i.id), gen_random_uuid()), p.id_tabela_de_preco, v_id, ns.id_informado(i.id_catalogo_de_oferta),
           ns.id_informado(i.id_oferta), ns.id_informado(i.id_item_de_faturamento), coalesce(i.valor, 0)
    FROM unnest(coalesce(p.itens, '{}')) i;
    IF p.reajustar_existantes THEN
        UPDATE financas.itenscontratos ic SET valor = i.valor, lastupdate = now()
        FROM unnest(p.itens) i, financas.contratos c, crm.negocios n
        WHERE ic.contrato = c.contrato AND c.pedido_id = n.documento AND n.id_tabela_de_preco = p.id_tabela_de_preco
          AND NOT c.cancelado AND NOT coalesce(ic.cancelado, false) AND ic.id_item_faturamento = i.id_item_de_faturamento;
    END IF;
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION locacoes.api_tabeladeprecoversaoexcluir(p locacoes.tp_api_tabeladeprecoversaoexcluir) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM locacoes.tabelas_de_precos_versoes WHERE id = p.id;
    RETURN ns.api_resultado_ok(p.id::text);
END $$;

-- TabelaDePrecoCategoria*API (Por Categoria) and its items.
CREATE TYPE crm.tp_api_tabeladeprecocategoria AS (tabeladepreco uuid, codigo text, descricao text, id_grupoempresarial uuid);
CREATE TYPE crm.tp_api_tabeladeprecocategoriaitem AS (id uuid, id_tabeladeprecocategoria uuid, id_categoriaproduto uuid, valor float8);

CREATE FUNCTION crm.api_tabeladeprecocategorianovo(p crm.tp_api_tabeladeprecocategoria) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(ns.id_informado(p.tabeladepreco), gen_random_uuid());
BEGIN
    INSERT INTO crm.tabelasdeprecoscategoria (tabeladepreco, codigo, descricao, id_grupoempresarial)
    VALUES (v_id, p.codigo, p.descricao, p.id_grupoempresarial);
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION crm.api_tabeladeprecocategoriaalterar(p crm.tp_api_tabeladeprecocategoria) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    UPDATE crm.tabelasdeprecoscategoria SET codigo = p.codigo, descricao = p.descricao,
        id_grupoempresarial = coalesce(p.id_grupoempresarial, id_grupoempresarial)
    WHERE tabeladepreco = p.tabeladepreco;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Tabela de preço não encontrada'); END IF;
    RETURN ns.api_resultado_ok(p.tabeladepreco::text);
END $$;

CREATE FUNCTION crm.api_tabeladeprecocategoriaexcluir(p crm.tp_api_tabeladeprecocategoria) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    IF EXISTS (SELECT 1 FROM crm.negocios WHERE id_tabeladepecocategoria = p.tabeladepreco) THEN
        RETURN ns.api_resultado_erro('A tabela de preço está em uso em pedidos e não pode ser excluída');
    END IF;
    DELETE FROM crm.tabelasdeprecoscategoriaitens WHERE id_tabeladeprecocategoria = p.tabeladepreco;
    DELETE FROM crm.tabelasdeprecoscategoria WHERE tabeladepreco = p.tabeladepreco;
    RETURN ns.api_resultado_ok(p.tabeladepreco::text);
END $$;

CREATE FUNCTION crm.api_tabeladeprecocategoriaitemnovo(p crm.tp_api_tabeladeprecocategoriaitem) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(ns.id_informado(p.id), gen_random_uuid());
BEGIN
    INSERT INTO crm.tabelasdeprecoscategoriaitens (id, id_tabeladeprecocategoria, id_categoriaproduto, valor, lastupdate)
    VALUES (v_id, p.id_tabeladeprecocategoria, p.id_categoriaproduto, p.valor, now());
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION crm.api_tabeladeprecocategoriaitemalterar(p crm.tp_api_tabeladeprecocategoriaitem) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    UPDATE crm.tabelasdeprecoscategoriaitens SET id_categoriaproduto = p.id_categoriaproduto, valor = p.valor, lastupdate = now()
    WHERE id = p.id;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Item da tabela de preço não encontrado'); END IF;
    RETURN ns.api_resultado_ok(p.id::text);
END $$;

CREATE FUNCTION crm.api_tabeladeprecocategoriaitemexcluir(p crm.tp_api_tabeladeprecocategoriaitem) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM crm.tabelasdeprecoscategoriaitens WHERE id = p.id;
    RETURN ns.api_resultado_ok(p.id::text);
END $$;

-- TabelaDePrecoCopiarAPI ("Copiar Tabela", from a product or a category table): a new table of
-- the same kind with the code and description typed, holding the items in force; copiarzerado
-- ("Incluir com valor zerado?") copies them with value 0. Mensagem is the new table's id.
CREATE TYPE crm.tp_api_tabeladeprecocopiar AS (tabelacopiada uuid, codigo text, descricao text, copiarzerado bool);

CREATE FUNCTION crm.api_tabeladeprecocopiar(p crm.tp_api_tabeladeprecocopiar) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := gen_random_uuid();
BEGIN
    IF EXISTS (SELECT 1 FROM crm.tabelas_de_precos WHERE id = p.tabelacopiada) THEN
        INSERT INTO crm.tabelas_de_precos (id, id_grupoempresarial, id_cliente, tipo, codigo, descricao)
        SELECT v_id, id_grupoempresarial, id_cliente, tipo, p.codigo, p.descricao FROM crm.tabelas_de_precos WHERE id = p.tabelacopiada;
        INSERT INTO locacoes.tabelas_de_precos_itens (id_tabela_de_preco, id_catalogo_de_oferta, id_oferta, id_item_de_faturamento,
            valor_locacao, valor_venda)
        SELECT v_id, id_catalogo_de_oferta, id_oferta, id_item_de_faturamento,
               CASE WHEN p.copiarzerado THEN 0 ELSE valor_locacao END, CASE WHEN p.copiarzerado THEN 0 ELSE valor_venda END
        FROM locacoes.vw_tabelas_de_precos_itens_versao_atual WHERE id_tabela_de_preco = p.tabelacopiada;
    ELSIF EXISTS (SELECT 1 FROM crm.tabelasdeprecoscategoria WHERE tabeladepreco = p.tabelacopiada) THEN
        INSERT INTO crm.tabelasdeprecoscategoria (tabeladepreco, codigo, descricao, id_grupoempresarial)
        SELECT v_id, p.codigo, p.descricao, id_grupoempresarial FROM crm.tabelasdeprecoscategoria WHERE tabeladepreco = p.tabelacopiada;
        INSERT INTO crm.tabelasdeprecoscategoriaitens (id_tabeladeprecocategoria, id_categoriaproduto, valor, lastupdate)
        SELECT v_id, id_categoriaproduto, CASE WHEN p.copiarzerado THEN 0 ELSE valor END, now()
        FROM crm.tabelasdeprecoscategoriaitens WHERE id_tabeladeprecocategoria = p.tabelacopiada;
    ELSE
        RETURN ns.api_resultado_erro('Tabela de preço não encontrada');
    END IF;
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

-- Delivery price tables: TabelaPrecoDeEntrega*API, their CEP ranges and the freight per product
-- of a range. A CEP is kept as its 8 digits, as the order screen looks it up; range is the width
-- of the CEP interval, so the narrowest matching range is taken first.
CREATE TYPE ns.tp_api_tabelaprecodeentrega AS (id uuid, codigo text, descricao text, id_grupoempresarial uuid, id_cliente uuid, tipo int4);
CREATE TYPE ns.tp_api_tabelaprecodeentregaexcluir AS (id uuid);
CREATE TYPE ns.tp_api_tabelaprecodeentregaitem AS (id uuid, cep_inicial text, cep_final text, valor numeric, id_tabela_preco_de_entrega uuid,
    descricao text);

CREATE FUNCTION ns.api_tabelaprecodeentreganovo(p ns.tp_api_tabelaprecodeentrega) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(ns.id_informado(p.id), gen_random_uuid());
BEGIN
    INSERT INTO ns.tabelas_precos_de_entregas (id, id_grupoempresarial, codigo, descricao, lastupdate, id_cliente, tipo)
    VALUES (v_id, p.id_grupoempresarial, p.codigo, p.descricao, now(), ns.id_informado(p.id_cliente), p.tipo);
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION ns.api_tabelaprecodeentregaalterar(p ns.tp_api_tabelaprecodeentrega) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    UPDATE ns.tabelas_precos_de_entregas SET id_grupoempresarial = p.id_grupoempresarial, codigo = p.codigo, descricao = p.descricao,
        id_cliente = ns.id_informado(p.id_cliente), tipo = p.tipo, lastupdate = now()
    WHERE id = p.id;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Tabela de preço de entrega não encontrada'); END IF;
    RETURN ns.api_resultado_ok(p.id::text);
END $$;

CREATE FUNCTION ns.api_tabelaprecodeentregaexcluir(p ns.tp_api_tabelaprecodeentregaexcluir) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    IF EXISTS (SELECT 1 FROM crm.negocios WHERE id_tabela_preco_de_entrega = p.id) THEN
        RETURN ns.api_resultado_erro('A tabela de preço de entrega está em uso em pedidos e não pode ser excluída');
    END IF;
    DELETE FROM locacoes.tabelas_de_precos_itens_produtos
    WHERE id_tabela_preco_de_entrega_item IN (SELECT id FROM ns.tabelas_precos_de_entregas_itens WHERE id_tabela_preco_de_entrega = p.id);
    DELETE FROM ns.tabelas_precos_de_entregas_itens WHERE id_tabela_preco_de_entrega = p.id;
    DELETE FROM ns.tabelas_precos_de_entregas WHERE id = p.id;
    RETURN ns.api_resultado_ok(p.id::text);
END $$;

CREATE FUNCTION ns.api_tabelaprecodeentregaitemnovo(p ns.tp_api_tabelaprecodeentregaitem) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(ns.id_informado(p.id), gen_random_uuid());
        v_ini text := regexp_replace(coalesce(p.cep_inicial, ''), '[^0-9]', '', 'g');
        v_fim text := regexp_replace(coalesce(p.cep_final, ''), '[^0-9]', '', 'g');
BEGIN
    IF length(v_ini) <> 8 OR length(v_fim) <> 8 OR v_fim < v_ini THEN
        RETURN ns.api_resultado_erro('Faixa de CEP inválida');
    END IF;
    INSERT INTO ns.tabelas_precos_de_entregas_itens (id, id_tabela_preco_de_entrega, descricao, cep_inicial, cep_final, range, lastupdate, valor)
    VALUES (v_id, p.id_tabela_preco_de_entrega, p.descricao, v_ini, v_fim, v_fim::int4 - v_ini::int4, now(), coalesce(p.valor, 0));
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION ns.api_tabelaprecodeentregaitemalterar(p ns.tp_api_tabelaprecodeentregaitem) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_ini text := regexp_replace(coalesce(p.cep_inicial, ''), '[^0-9]', '', 'g');
        v_fim text := regexp_replace(coalesce(p.cep_final, ''), '[^0-9]', '', 'g');
BEGIN
    IF length(v_ini) <> 8 OR length(v_fim) <> 8 OR v_fim < v_ini THEN
        RETURN ns.api_resultado_erro('Faixa de CEP inválida');
    END IF;
    UPDATE ns.tabelas_precos_de_entregas_itens SET descricao = p.descricao, cep_inicial = v_ini, cep_final = v_fim,
        range = v_fim::int4 - v_ini::int4, valor = coalesce(p.valor, 0), lastupdate = now()
    WHERE id = p.id;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Faixa de CEP não encontrada'); END IF;
    RETURN ns.api_resultado_ok(p.id::text);
END $$;

CREATE FUNCTION ns.api_tabelaprecodeentregaitemexcluir(p ns.tp_api_tabelaprecodeentregaexcluir) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM locacoes.tabelas_de_precos_itens_produtos WHERE id_tabela_preco_de_entrega_item = p.id;
    DELETE FROM ns.tabelas_precos_de_entregas_itens WHERE id = p.id;
    RETURN ns.api_resultado_ok(p.id::text);
END $$;

CREATE TYPE locacoes.tp_api_tabela_preco_entrega_item_produto AS (id uuid, id_tabela_preco_de_entrega_item uuid, id_catalogo_de_oferta uuid,
    id_oferta uuid, id_oferta_item_faturamento uuid, id_item_de_faturamento uuid, valor numeric);
CREATE TYPE locacoes.tp_api_tabela_preco_entrega_item_produto_excluir AS (id uuid);

CREATE FUNCTION locacoes.api_tabela_preco_entrega_item_produto_novo(p locacoes.tp_api_tabela_preco_entrega_item_produto) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(ns.id_informado(p.id), gen_random_uuid());
BEGIN
    INSERT INTO locacoes.tabelas_de_precos_itens_produtos (id, id_tabela_preco_de_entrega_item, id_catalogo_de_oferta, id_oferta,
        id_item_de_faturamento, lastupdate, valor_frete)
    VALUES (v_id, p.id_tabela_preco_de_entrega_item, p.id_catalogo_de_oferta, p.id_oferta, p.id_item_de_faturamento, now(), coalesce(p.valor, 0));
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION locacoes.api_tabela_preco_entrega_item_produto_alterar(p locacoes.tp_api_tabela_preco_entrega_item_produto) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    UPDATE locacoes.tabelas_de_precos_itens_produtos SET id_catalogo_de_oferta = p.id_catalogo_de_oferta, id_oferta = p.id_oferta,
        id_item_de_faturamento = p.id_item_de_faturamento, valor_frete = coalesce(p.valor, 0), lastupdate = now()
    WHERE id = p.id;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Produto da faixa de CEP não encontrado'); END IF;
    RETURN ns.api_resultado_ok(p.id::text);
END $$;

CREATE FUNCTION locacoes.api_tabela_preco_entrega_item_produto_excluir(p locacoes.tp_api_tabela_preco_entrega_item_produto_excluir) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM locacoes.tabelas_de_precos_itens_produtos WHERE id = p.id;
    RETURN ns.api_resultado_ok(p.id::text);
END $$;

-- TabelaDePrecoEntregaCopiarAPI: copy of a delivery table with its CEP ranges and their freight
-- per product; copiarzerado copies the values as 0. Mensagem is the new table's id.
CREATE FUNCTION crm.api_tabeladeprecoentregacopiar(p crm.tp_api_tabeladeprecocopiar) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := gen_random_uuid();
BEGIN
    IF NOT EXISTS (SELECT 1 FROM ns.tabelas_precos_de_entregas WHERE id = p.tabelacopiada) THEN
        RETURN ns.api_resultado_erro('Tabela de preço de entrega não encontrada');
    END IF;
    INSERT INTO ns.tabelas_precos_de_entregas (id, id_grupoempresarial, codigo, descricao, lastupdate, id_cliente, tipo)
    SELECT v_id, id_grupoempresarial, p.codigo, p.descricao, now(), id_cliente, tipo FROM ns.tabelas_precos_de_entregas WHERE id = p.tabelacopiada;
    CREATE TEMP TABLE faixas ON COMMIT DROP AS
        SELECT id AS antiga, gen_random_uuid() AS nova FROM ns.tabelas_precos_de_entregas_itens WHERE id_tabela_preco_de_entrega = p.tabelacopiada;
    INSERT INTO ns.tabelas_precos_de_entregas_itens (id, id_tabela_preco_de_entrega, descricao, cep_inicial, cep_final, range, lastupdate, valor)
    SELECT f.nova, v_id, i.descricao, i.cep_inicial, i.cep_final, i.range, now(), CASE WHEN p.copiarzerado THEN 0 ELSE i.valor END
    FROM ns.tabelas_precos_de_entregas_itens i JOIN faixas f ON f.antiga = i.id;
    INSERT INTO locacoes.tabelas_de_precos_itens_produtos (id_tabela_preco_de_entrega_item, id_catalogo_de_oferta, id_oferta,
        id_item_de_faturamento, lastupdate, valor_frete)
    SELECT f.nova, ip.id_catalogo_de_oferta, ip.id_oferta, ip.id_item_de_faturamento, now(), CASE WHEN p.copiarzerado THEN 0 ELSE ip.valor_frete END
    FROM locacoes.tabelas_de_precos_itens_produtos ip JOIN faixas f ON f.antiga = ip.id_tabela_preco_de_entrega_item;
    DROP TABLE faixas;
    RETURN ns.api_resultado_ok(v_id::text);
END $$;
