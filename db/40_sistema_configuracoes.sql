-- Sistema / Configurações: the settings ConfiguracoesController reads and writes (one value per
-- aplicacao, campo and grupo empresarial; the row without a group is the fallback) and the user's
-- e-mail settings (ConfiguracaoEmailViewEdit; the password arrives encoded).

CREATE FUNCTION ns.get_configuracao2(a_aplicacao smallint, a_campo integer, a_grupoempresarial uuid) RETURNS text
LANGUAGE sql STABLE AS $$
    SELECT valor FROM ns.configuracoes
    WHERE aplicacao = a_aplicacao AND campo = a_campo AND (grupoempresarial = a_grupoempresarial OR grupoempresarial IS NULL)
    ORDER BY grupoempresarial IS NULL
    LIMIT 1
$$;

CREATE FUNCTION ns.set_configuracao2(a_aplicacao smallint, a_campo integer, a_valor text, a_grupoempresarial uuid DEFAULT NULL) RETURNS void
LANGUAGE plpgsql AS $$
BEGIN
    UPDATE ns.configuracoes SET valor = a_valor, lastupdate = now()
    WHERE aplicacao = a_aplicacao AND campo = a_campo AND grupoempresarial IS NOT DISTINCT FROM a_grupoempresarial;
    IF NOT FOUND THEN
        INSERT INTO ns.configuracoes (valor, campo, aplicacao, lastupdate, grupoempresarial)
        VALUES (a_valor, a_campo, a_aplicacao, now(), a_grupoempresarial);
    END IF;
END $$;

-- ConfiguracaoEmailNovoAPI / ConfiguracaoEmailAlterarAPI; nome (the browser's order) is the sender name.
CREATE TYPE locacoes.tp_api_configuracaoemail AS (configuracaoemail uuid, usuario uuid, servidor text, porta int4, autenticacao bool,
    metodocriptografia text, versaotls text, login text, senha text, nomeremetente text, emailremetente text);

CREATE FUNCTION locacoes.api_configuracaoemailnovo(p locacoes.tp_api_configuracaoemail) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(nullif(p.configuracaoemail, '00000000-0000-0000-0000-000000000000'), gen_random_uuid());
BEGIN
    IF EXISTS (SELECT 1 FROM ns.configuracoesemails WHERE usuario = p.usuario) THEN
        RETURN ns.api_resultado_erro('O usuário já possui configuração de e-mail');
    END IF;
    INSERT INTO ns.configuracoesemails (configuracaoemail, usuario, servidor, porta, autenticacao, metodocriptografia, versaotls,
                                        login, senha, nomeremetente, emailremetente, nome)
    VALUES (v_id, p.usuario, p.servidor, p.porta, p.autenticacao, p.metodocriptografia, p.versaotls, p.login, p.senha,
            p.nomeremetente, p.emailremetente, p.nomeremetente);
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION locacoes.api_configuracaoemailalterar(p locacoes.tp_api_configuracaoemail) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
BEGIN
    UPDATE ns.configuracoesemails SET usuario = p.usuario, servidor = p.servidor, porta = p.porta, autenticacao = p.autenticacao,
           metodocriptografia = p.metodocriptografia, versaotls = p.versaotls, login = p.login, senha = p.senha,
           nomeremetente = p.nomeremetente, emailremetente = p.emailremetente, nome = p.nomeremetente
    WHERE configuracaoemail = p.configuracaoemail;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Configuração de e-mail não encontrada'); END IF;
    RETURN ns.api_resultado_ok(p.configuracaoemail::text);
END $$;
