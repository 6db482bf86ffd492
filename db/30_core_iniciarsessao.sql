-- ns.iniciarsessao: starts the audit session of a connection (YodaRepository.SaveChanges and the
-- core application's session call it before writing): keeps the business group, company and
-- establishment as settings of the session (current_setting('ns.grupoempresarial', true)).
CREATE OR REPLACE FUNCTION ns.iniciarsessao(p_grupoempresarial uuid, p_empresa uuid, p_estabelecimento uuid) RETURNS void
LANGUAGE sql AS $$
    SELECT set_config('ns.grupoempresarial', coalesce(p_grupoempresarial::text, ''), false),
           set_config('ns.empresa', coalesce(p_empresa::text, ''), false),
           set_config('ns.estabelecimento', coalesce(p_estabelecimento::text, ''), false);
$$;
