-- Core (Dalnovio.Framework.CoreApplication): the session the login loads, the audit session of a connection, favourites and
-- recents, and the pending-addendum view the shell reads after login.

-- Sets of registers (cadastro = YodaTipoConjunto) an establishment works with; the session lists
-- those of its establishments, and Yoda's group filter reads their ids.
CREATE TABLE ns.conjuntos (
    conjunto uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    codigo text,
    descricao text,
    cadastro int4 NOT NULL
);

-- The answer of an api_* function, as Dalnovio.API reads it: Codigo OK or ERRO and its Mensagem.
CREATE FUNCTION ns.api_resultado_ok(p_mensagem text) RETURNS ns.api_resultado
LANGUAGE sql IMMUTABLE AS $$ SELECT ROW(json_build_object('Codigo', 'OK', 'Mensagem', p_mensagem))::ns.api_resultado $$;
CREATE FUNCTION ns.api_resultado_erro(p_mensagem text) RETURNS ns.api_resultado
LANGUAGE sql IMMUTABLE AS $$ SELECT ROW(json_build_object('Codigo', 'ERRO', 'Mensagem', p_mensagem))::ns.api_resultado $$;

-- What the API models send for "nothing": an empty Guid (all zeros) means no reference, a
-- DateTime left at its default (01-01-0001) no date.
CREATE FUNCTION ns.id_informado(p uuid) RETURNS uuid
LANGUAGE sql IMMUTABLE AS $$ SELECT NULLIF(p, '00000000-0000-0000-0000-000000000000'::uuid) $$;
CREATE FUNCTION ns.data_informada(p timestamp) RETURNS timestamp
LANGUAGE sql IMMUTABLE AS $$ SELECT CASE WHEN p < '0002-01-01' THEN NULL ELSE p END $$;

-- The session of a user in a grupo empresarial, as CoreApllicationSessionResultSet reads it.
-- GrupoFavorito (who shares favourites and recents) is the user's ns.usuariosgruposfavoritos
-- group, else the user himself.
CREATE FUNCTION ns.api_session_retrieve(p_usuario uuid, p_grupoempresarial uuid) RETURNS json
LANGUAGE sql STABLE AS $$
    SELECT json_build_object(
        'Usuario', json_build_object('Id', u.usuario, 'Codigo', u.login, 'Descricao', u.nome, 'grupodeusuario', u.grupodeusuario),
        'PerfilUsuario', (SELECT json_build_object('Id', p.perfilusuario, 'Codigo', p.nome, 'Descricao', p.descricao)
                          FROM ns.perfisusuario p WHERE p.perfilusuario = u.perfilusuario),
        'EntidadeEmpresarial', (SELECT json_build_object('Id', g.grupoempresarial, 'Codigo', g.codigo, 'Descricao', g.descricao)
                                FROM ns.gruposempresariais g WHERE g.grupoempresarial = p_grupoempresarial),
        'GrupoEmpresarial', (SELECT json_build_object('Id', g.grupoempresarial, 'Codigo', g.codigo, 'Descricao', g.descricao)
                             FROM ns.gruposempresariais g WHERE g.grupoempresarial = p_grupoempresarial),
        'Empresas', (SELECT coalesce(json_agg(json_build_object('Id', e.empresa, 'Codigo', e.codigo, 'Descricao', coalesce(e.descricao, e.razaosocial)) ORDER BY e.codigo), '[]')
                     FROM ns.empresas e WHERE e.grupoempresarial = p_grupoempresarial),
        'Estabelecimentos', (SELECT coalesce(json_agg(json_build_object('Id', s.estabelecimento, 'Codigo', s.codigo, 'Descricao', s.descricao) ORDER BY s.codigo), '[]')
                             FROM ns.estabelecimentos s JOIN ns.empresas e ON e.empresa = s.empresa
                             WHERE e.grupoempresarial = p_grupoempresarial),
        'Conjuntos', (SELECT coalesce(json_agg(json_build_object('Id', c.conjunto, 'Codigo', c.codigo, 'Descricao', c.descricao, 'Cadastro', c.cadastro) ORDER BY c.cadastro, c.codigo), '[]')
                      FROM ns.conjuntos c
                      WHERE c.conjunto IN (SELECT ec.conjunto FROM ns.estabelecimentosconjuntos ec
                                           JOIN ns.estabelecimentos s ON s.estabelecimento = ec.estabelecimento
                                           JOIN ns.empresas e ON e.empresa = s.empresa
                                           WHERE e.grupoempresarial = p_grupoempresarial)),
        'GrupoFavorito', coalesce((SELECT f.id FROM ns.usuariosgruposfavoritos f WHERE f.id_usuario = u.usuario LIMIT 1), u.usuario))
    FROM ns.usuarios u
    WHERE u.usuario = p_usuario
$$;

-- Starts the audit session of the connection: the grupo empresarial (and empresa, estabelecimento)
-- its changes are made for, kept as settings of the connection.
CREATE FUNCTION ns.iniciarsessao(p_grupoempresarial uuid, p_empresa uuid, p_estabelecimento uuid) RETURNS void
LANGUAGE sql AS $$
    SELECT set_config('ns.grupoempresarial', coalesce(p_grupoempresarial::text, ''), false),
           set_config('ns.empresa', coalesce(p_empresa::text, ''), false),
           set_config('ns.estabelecimento', coalesce(p_estabelecimento::text, ''), false);
$$;

-- Favourites and recents: the arguments are the rows FavoriteNovoAPI / FavoriteExcluirAPI /
-- RecentNovoAPI / RecentExcluirAPI send (an empty id is NULL); an entry is stored with the time it
-- was last used.
CREATE TYPE ns.tapi_favoritonovo AS (id uuid, id_group uuid, id_route uuid);
CREATE TYPE ns.tapi_favoritoexcluir AS (id uuid);
CREATE TYPE ns.tapi_recentenovo AS (id uuid, id_group uuid, id_route uuid);
CREATE TYPE ns.tapi_recenteexcluir AS (id uuid);

CREATE FUNCTION ns.api_favoritonovo(p ns.tapi_favoritonovo) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(p.id, gen_random_uuid());
BEGIN
    IF p.id_group IS NULL OR p.id_route IS NULL THEN
        RETURN ROW(json_build_object('Codigo', 'ERRO', 'Mensagem', 'Grupo e rota do favorito precisam ser informados.'));
    END IF;
    INSERT INTO ns.favoritos (id, id_group, id_route, lastupdate) VALUES (v_id, p.id_group, p.id_route, now());
    RETURN ROW(json_build_object('Codigo', 'OK', 'Mensagem', v_id));
END $$;

CREATE FUNCTION ns.api_favoritoexcluir(p ns.tapi_favoritoexcluir) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM ns.favoritos WHERE id = p.id;
    RETURN ROW(json_build_object('Codigo', 'OK', 'Mensagem', p.id));
END $$;

CREATE FUNCTION ns.api_recentenovo(p ns.tapi_recentenovo) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(p.id, gen_random_uuid());
BEGIN
    IF p.id_group IS NULL OR p.id_route IS NULL THEN
        RETURN ROW(json_build_object('Codigo', 'ERRO', 'Mensagem', 'Grupo e rota do recente precisam ser informados.'));
    END IF;
    INSERT INTO ns.recentes (id, id_group, id_route, lastupdate) VALUES (v_id, p.id_group, p.id_route, now());
    RETURN ROW(json_build_object('Codigo', 'OK', 'Mensagem', v_id));
END $$;

CREATE FUNCTION ns.api_recenteexcluir(p ns.tapi_recenteexcluir) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM ns.recentes WHERE id = p.id;
    RETURN ROW(json_build_object('Codigo', 'OK', 'Mensagem', p.id));
END $$;

-- Items of contracts that use addenda, sent (effective shipments) beyond the quantity of their
-- order item: qtd_enviada is the quantity still without an addendum.
CREATE VIEW locacoes.vw_pendencias_aditivos AS
SELECT c.codigo AS contrato, p.nome AS cliente, pr.codigo AS produto, s.codigo AS estabelecimento,
       sum(i.excedente)::float8 AS qtd_enviada
FROM (SELECT de.contrato_id, ep.produto_id, sum(ep.quantidade) - coalesce(di.object_quantidade, 0) AS excedente
      FROM locacoes.enviosprodutos ep
      JOIN locacoes.documentosenvio de ON de.documentoenvio = ep.documentoenvio_id AND de.envio_efetivado
      JOIN ns.documentositens di ON di.documentoitem = ep.documentoitem_id
      GROUP BY de.contrato_id, ep.produto_id, di.documentoitem, di.object_quantidade) i
JOIN financas.contratos c ON c.contrato = i.contrato_id AND c.usa_aditivo AND NOT c.cancelado
LEFT JOIN ns.pessoas p ON p.id = c.participante
LEFT JOIN estoque.produtos pr ON pr.produto = i.produto_id
LEFT JOIN ns.estabelecimentos s ON s.estabelecimento = c.estabelecimento
WHERE i.excedente > 0
GROUP BY c.codigo, p.nome, pr.codigo, s.codigo;
