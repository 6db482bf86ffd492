-- Viagem, Veículo and the vehicle movements: a trip (situation 0 Preliminar, 1 Em andamento,
-- 2 Realizada, 3 Cancelada; type 0 by the establishment, 1 by the client) carries service orders;
-- each order item becomes an equipment slot of the trip (delivery or pick-up) that the loading
-- screen (Romaneio) fills with the equipment it scans. A vehicle's exit starts its open trip and
-- its entry ends the trip in progress. The route panel lists the open orders' items.

-- ViagemEntity: the trip with its orders and their establishments (estabelecimentos_solic is what
-- the browser filters by the establishments chosen; a trip without orders belongs to its group's).
CREATE VIEW servicos.vw_viagens AS
SELECT v.viagem, v.codigo, v.grupoempresarial, v.veiculo_id, v.data, v.km_inicial, v.km_final, v.data_inicial, v.cliente_data_inicial,
       v.data_final, v.situacao, (ARRAY['Preliminar', 'Em andamento', 'Realizada', 'Cancelada'])[v.situacao + 1] AS situacao_descricao,
       coalesce(v.tipoviagem, 0) AS tipoviagem, v.veiculocliente_modelo, v.veiculocliente_placa, v.observacao,
       o.ordensservicos, o.codigos_estabelecimentos, o.codigos_estabelecimentos_solic,
       coalesce(o.estabelecimentos_solic, (SELECT array_agg(s.estabelecimento) FROM ns.estabelecimentos s
                                           JOIN ns.empresas e ON e.empresa = s.empresa WHERE e.grupoempresarial = v.grupoempresarial),
                '{}') AS estabelecimentos_solic
FROM servicos.viagens v
LEFT JOIN LATERAL (
    SELECT string_agg(os.numero, ', ' ORDER BY os.numero) AS ordensservicos,
           string_agg(DISTINCT est.codigo, ', ') AS codigos_estabelecimentos,
           string_agg(DISTINCT coalesce(sol.codigo, est.codigo), ', ') AS codigos_estabelecimentos_solic,
           array_agg(DISTINCT coalesce(os.estabelecimentosolicitante, os.estabelecimento_id)) AS estabelecimentos_solic
    FROM servicos.viagensordensservicos vos
    JOIN servicos.ordensservicos os ON os.ordemservico = vos.ordemservico_id
    LEFT JOIN ns.estabelecimentos est ON est.estabelecimento = os.estabelecimento_id
    LEFT JOIN ns.estabelecimentos sol ON sol.estabelecimento = os.estabelecimentosolicitante
    WHERE vos.viagem_id = v.viagem AND NOT vos.reagendado) o ON true;

-- ViagemAtivoRomaneio (Romaneio): the equipment slots of a trip still on it, with what was loaded.
CREATE VIEW servicos.vw_viagensobjetosservicosbase AS
SELECT vb.viagemobjetoservicobase AS id, vb.viagem, vb.produto AS produto_id, p.codigo, p.especificacao AS descricao,
       os.numero AS ordemservico, b.codigo AS equipamento, b.numero_serie AS serie, vb.ordemservico_id, vb.ordemservicoobjetoservico,
       vb.lastupdate
FROM servicos.viagensobjetosservicosbase vb
JOIN estoque.produtos p ON p.produto = vb.produto
LEFT JOIN servicos.ordensservicos os ON os.ordemservico = vb.ordemservico_id
LEFT JOIN servicos.objetosservicosbase b ON b.objetoservicobase = vb.objetoservicobase
WHERE NOT vb.reagendado;

-- PainelRotaEntity: the items of the open (Preliminar, Agendada) orders, with their trip if any.
CREATE VIEW servicos.vw_painelrota AS
SELECT osos.ordemservicoobjetoservico AS id, coalesce(v.data_inicial, os.data_criacao) AS data,
       (ARRAY['Horário Comercial', 'Manhã', 'Tarde', 'Noite'])[os.periodo + 1] AS periodo,
       CASE WHEN v.viagem IS NULL THEN 'Não' ELSE 'Sim' END AS em_viagem, v.codigo AS viagem,
       (SELECT string_agg(pe.nome, ', ') FROM servicos.viagensequipe ve JOIN ns.pessoas pe ON pe.id = ve.pessoa_id
        WHERE ve.viagem_id = v.viagem AND ve.motorista) AS motorista,
       coalesce(vei.placa, v.veiculocliente_placa) AS placa, os.numero AS os, cat.descricao AS servico, cli.nome AS cliente,
       pf.nome AS paciente, p.especificacao AS produto, b.numero_serie,
       coalesce(e.cidade, m.nome) AS municipio,
       concat_ws(', ', nullif(concat_ws(' ', e.tipologradouro, e.logradouro), ''), e.numero, e.complemento, e.bairro, e.cep) AS enderecocompleto,
       coalesce(osos.observacao, os.observacao) AS observacao, est.codigo AS estabelecimento, os.estabelecimento_id
FROM servicos.ordensservicosobjetosservicos osos
JOIN servicos.ordensservicos os ON os.ordemservico = osos.ordemservico_id AND os.situacao IN (0, 1)
LEFT JOIN servicos.ordensservicos_categorias cat ON cat.os_categoria = os.os_categoria
LEFT JOIN estoque.produtos p ON p.produto = osos.produto_id
LEFT JOIN servicos.objetosservicosbase b ON b.objetoservicobase = coalesce(osos.objetoservicobase_id, osos.objetoservicobasearetirar_id)
LEFT JOIN ns.pessoas cli ON cli.id = os.cliente_id
LEFT JOIN ns.pessoasfisicas pf ON pf.pessoafisica = os.pessoafisica
LEFT JOIN ns.estabelecimentos est ON est.estabelecimento = os.estabelecimento_id
LEFT JOIN LATERAL (SELECT * FROM ns.enderecos en WHERE en.id_ordemservico = os.ordemservico LIMIT 1) e ON true
LEFT JOIN ns.municipios m ON m.ibge = e.ibge
LEFT JOIN LATERAL (SELECT vi.* FROM servicos.viagensordensservicos vos JOIN servicos.viagens vi ON vi.viagem = vos.viagem_id
                   WHERE vos.ordemservico_id = os.ordemservico AND NOT vos.reagendado ORDER BY vos.lastupdate DESC LIMIT 1) v ON true
LEFT JOIN estoque.veiculos vei ON vei.veiculo = v.veiculo_id;

-- ViagemNovoAPI / AlterarAPI / ExcluirAPI. A new trip gets the next code when none is typed.
CREATE TYPE servicos.tp_api_viagemnovo AS (viagem uuid, veiculo_id uuid, codigo text, data timestamp, km_inicial numeric,
    km_final numeric, data_inicial timestamp, data_final timestamp, tipoviagem int4, veiculocliente_modelo text,
    veiculocliente_placa text, observacao text, cliente_data_inicial timestamp, grupoempresarial uuid);
CREATE TYPE servicos.tp_api_viagemalterar AS (viagem uuid, veiculo_id uuid, codigo text, data timestamp, km_inicial numeric,
    km_final numeric, data_inicial timestamp, data_final timestamp, tipoviagem int4, veiculocliente_modelo text,
    veiculocliente_placa text, observacao text, cliente_data_inicial timestamp);
CREATE TYPE servicos.tp_api_viagem AS (viagem uuid);

CREATE FUNCTION servicos.viagem_valida(p_viagem uuid, p_codigo text, p_km_inicial numeric, p_km_final numeric) RETURNS text
LANGUAGE sql STABLE AS $$
    SELECT CASE WHEN p_km_final <> 0 AND p_km_final < p_km_inicial THEN 'A quilometragem final não pode ser menor que a inicial'
                WHEN EXISTS (SELECT 1 FROM servicos.viagens WHERE codigo = p_codigo AND viagem <> p_viagem)
                THEN 'Já existe uma viagem com o código ' || p_codigo END $$;

CREATE FUNCTION servicos.api_viagemnovo(p servicos.tp_api_viagemnovo) RETURNS ns.api_resultado LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(nullif(p.viagem, '00000000-0000-0000-0000-000000000000'), gen_random_uuid());
        v_codigo text := coalesce(p.codigo, nextval('servicos.viagens_codigo')::text);
        v_erro text := servicos.viagem_valida(v_id, v_codigo, coalesce(p.km_inicial, 0), coalesce(p.km_final, 0));
BEGIN
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    INSERT INTO servicos.viagens (viagem, tipoviagem, codigo, grupoempresarial, veiculo_id, data, km_inicial, km_final, data_inicial,
                                  cliente_data_inicial, data_final, situacao, veiculocliente_modelo, veiculocliente_placa, observacao)
    VALUES (v_id, coalesce(p.tipoviagem, 0), v_codigo, p.grupoempresarial, p.veiculo_id, coalesce(p.data, current_date),
            coalesce(p.km_inicial, 0), coalesce(p.km_final, 0), p.data_inicial, p.cliente_data_inicial, p.data_final, 0,
            p.veiculocliente_modelo, p.veiculocliente_placa, p.observacao);
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION servicos.api_viagemalterar(p servicos.tp_api_viagemalterar) RETURNS ns.api_resultado LANGUAGE plpgsql AS $$
DECLARE v_erro text := servicos.viagem_valida(p.viagem, p.codigo, coalesce(p.km_inicial, 0), coalesce(p.km_final, 0));
BEGIN
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    UPDATE servicos.viagens SET codigo = coalesce(p.codigo, codigo), veiculo_id = p.veiculo_id, data = coalesce(p.data, data),
           km_inicial = coalesce(p.km_inicial, 0), km_final = coalesce(p.km_final, 0), data_inicial = p.data_inicial,
           data_final = p.data_final, tipoviagem = coalesce(p.tipoviagem, 0), veiculocliente_modelo = p.veiculocliente_modelo,
           veiculocliente_placa = p.veiculocliente_placa, observacao = p.observacao, cliente_data_inicial = p.cliente_data_inicial
    WHERE viagem = p.viagem;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Viagem não encontrada'); END IF;
    RETURN ns.api_resultado_ok(p.viagem::text);
END $$;

CREATE FUNCTION servicos.api_viagemexcluir(p servicos.tp_api_viagem) RETURNS ns.api_resultado LANGUAGE plpgsql AS $$
BEGIN
    IF EXISTS (SELECT 1 FROM servicos.viagens WHERE viagem = p.viagem AND situacao <> 0) THEN
        RETURN ns.api_resultado_erro('Só é possível excluir uma viagem Preliminar');
    END IF;
    IF EXISTS (SELECT 1 FROM servicos.viagensobjetosservicosbase WHERE viagem = p.viagem AND objetoservicobase IS NOT NULL
               AND NOT viagem_retirada AND NOT reagendado) THEN
        RETURN ns.api_resultado_erro('A viagem já tem equipamentos embarcados');
    END IF;
    DELETE FROM servicos.viagensobjetosservicosbase WHERE viagem = p.viagem;
    DELETE FROM servicos.viagensordensservicos WHERE viagem_id = p.viagem;
    DELETE FROM servicos.viagensequipe WHERE viagem_id = p.viagem;
    DELETE FROM servicos.movimentosveiculos WHERE viagem = p.viagem;
    DELETE FROM servicos.viagens WHERE viagem = p.viagem;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Viagem não encontrada'); END IF;
    RETURN ns.api_resultado_ok(p.viagem::text);
END $$;

-- ViagemOrdemServicoNovoAPI / AlterarAPI / ExcluirAPI: putting an order on a trip puts its items
-- on it as equipment slots (pick-ups already know their equipment); taking it off removes them.
CREATE TYPE servicos.tp_api_viagemordemservico AS (viagemordemservico uuid, viagem_id uuid, ordemservico_id uuid);
CREATE TYPE servicos.tp_api_viagemordemservicoexcluir AS (viagemordemservico uuid);

CREATE FUNCTION servicos.viagem_ordemservico_itens(p_viagem uuid, p_ordemservico uuid) RETURNS void LANGUAGE sql AS $$
    INSERT INTO servicos.viagensobjetosservicosbase (viagem, produto, objetoservicobase, viagem_retirada, observacao, lastupdate,
                                                     ordemservico_id, reagendado, ordemservicoobjetoservico)
    SELECT p_viagem, o.produto_id, CASE WHEN c.tipo IN (1, 4, 6) THEN coalesce(o.objetoservicobasearetirar_id, o.objetoservicobase_id) END,
           c.tipo IN (1, 4, 6), o.observacao, now(), p_ordemservico, false, o.ordemservicoobjetoservico
    FROM servicos.ordensservicosobjetosservicos o
    JOIN servicos.ordensservicos os ON os.ordemservico = o.ordemservico_id
    JOIN servicos.ordensservicos_categorias c ON c.os_categoria = os.os_categoria
    WHERE o.ordemservico_id = p_ordemservico AND o.produto_id IS NOT NULL
$$;

CREATE FUNCTION servicos.viagem_ordemservico_valida(p servicos.tp_api_viagemordemservico) RETURNS text LANGUAGE sql STABLE AS $$
    SELECT CASE WHEN NOT EXISTS (SELECT 1 FROM servicos.viagens WHERE viagem = p.viagem_id AND situacao = 0)
                THEN 'Só é possível incluir ordens de serviço em uma viagem Preliminar'
                WHEN NOT EXISTS (SELECT 1 FROM servicos.ordensservicos WHERE ordemservico = p.ordemservico_id AND situacao IN (0, 1))
                THEN 'Só é possível incluir na viagem uma ordem de serviço Preliminar ou Agendada'
                WHEN EXISTS (SELECT 1 FROM servicos.viagensordensservicos WHERE ordemservico_id = p.ordemservico_id AND NOT reagendado
                             AND viagemordemservico <> p.viagemordemservico)
                THEN 'A ordem de serviço já está em uma viagem' END $$;

CREATE FUNCTION servicos.api_viagemordemserviconovo(p servicos.tp_api_viagemordemservico) RETURNS ns.api_resultado LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(nullif(p.viagemordemservico, '00000000-0000-0000-0000-000000000000'), gen_random_uuid());
        v_erro text;
BEGIN
    p.viagemordemservico := v_id;
    v_erro := servicos.viagem_ordemservico_valida(p);
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    INSERT INTO servicos.viagensordensservicos (viagemordemservico, viagem_id, ordemservico_id, reagendado, lastupdate)
    VALUES (v_id, p.viagem_id, p.ordemservico_id, false, now());
    PERFORM servicos.viagem_ordemservico_itens(p.viagem_id, p.ordemservico_id);
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION servicos.api_viagemordemservicoalterar(p servicos.tp_api_viagemordemservico) RETURNS ns.api_resultado LANGUAGE plpgsql AS $$
DECLARE v_atual servicos.viagensordensservicos;
        v_erro text := servicos.viagem_ordemservico_valida(p);
BEGIN
    SELECT * INTO v_atual FROM servicos.viagensordensservicos WHERE viagemordemservico = p.viagemordemservico;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Ordem de serviço da viagem não encontrada'); END IF;
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    IF v_atual.ordemservico_id <> p.ordemservico_id OR v_atual.viagem_id <> p.viagem_id THEN
        DELETE FROM servicos.viagensobjetosservicosbase WHERE viagem = v_atual.viagem_id AND ordemservico_id = v_atual.ordemservico_id;
        UPDATE servicos.viagensordensservicos SET viagem_id = p.viagem_id, ordemservico_id = p.ordemservico_id, lastupdate = now()
        WHERE viagemordemservico = p.viagemordemservico;
        PERFORM servicos.viagem_ordemservico_itens(p.viagem_id, p.ordemservico_id);
    END IF;
    RETURN ns.api_resultado_ok(p.viagemordemservico::text);
END $$;

CREATE FUNCTION servicos.api_viagemordemservicoexcluir(p servicos.tp_api_viagemordemservicoexcluir) RETURNS ns.api_resultado
LANGUAGE plpgsql AS $$
DECLARE v servicos.viagensordensservicos;
BEGIN
    SELECT * INTO v FROM servicos.viagensordensservicos WHERE viagemordemservico = p.viagemordemservico;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Ordem de serviço da viagem não encontrada'); END IF;
    IF EXISTS (SELECT 1 FROM servicos.viagensobjetosservicosbase WHERE viagem = v.viagem_id AND ordemservico_id = v.ordemservico_id
               AND objetoservicobase IS NOT NULL AND NOT viagem_retirada AND NOT reagendado) THEN
        RETURN ns.api_resultado_erro('A ordem de serviço já tem equipamentos embarcados nesta viagem');
    END IF;
    DELETE FROM servicos.viagensobjetosservicosbase WHERE viagem = v.viagem_id AND ordemservico_id = v.ordemservico_id;
    DELETE FROM servicos.viagensordensservicos WHERE viagemordemservico = p.viagemordemservico;
    RETURN ns.api_resultado_ok(p.viagemordemservico::text);
END $$;

-- ViagemEquipeNovoAPI / AlterarAPI / ExcluirAPI: the crew, one driver per trip.
CREATE TYPE servicos.tp_api_viagemequipe AS (viagemequipe uuid, viagem_id uuid, pessoa_id uuid, motorista bool);
CREATE TYPE servicos.tp_api_viagemequipeexcluir AS (viagemequipe uuid);

CREATE FUNCTION servicos.viagem_equipe_valida(p servicos.tp_api_viagemequipe) RETURNS text LANGUAGE sql STABLE AS $$
    SELECT CASE WHEN p.pessoa_id IS NULL OR p.pessoa_id = '00000000-0000-0000-0000-000000000000' THEN 'A pessoa não foi informada'
                WHEN EXISTS (SELECT 1 FROM servicos.viagensequipe WHERE viagem_id = p.viagem_id AND pessoa_id = p.pessoa_id
                             AND viagemequipe <> p.viagemequipe) THEN 'A pessoa já está na equipe desta viagem'
                WHEN p.motorista AND EXISTS (SELECT 1 FROM servicos.viagensequipe WHERE viagem_id = p.viagem_id AND motorista
                                             AND viagemequipe <> p.viagemequipe) THEN 'A viagem já tem um motorista' END $$;

CREATE FUNCTION servicos.api_viagemequipenovo(p servicos.tp_api_viagemequipe) RETURNS ns.api_resultado LANGUAGE plpgsql AS $$
DECLARE v_erro text;
BEGIN
    p.viagemequipe := coalesce(nullif(p.viagemequipe, '00000000-0000-0000-0000-000000000000'), gen_random_uuid());
    v_erro := servicos.viagem_equipe_valida(p);
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    INSERT INTO servicos.viagensequipe (viagemequipe, viagem_id, pessoa_id, motorista, lastupdate)
    VALUES (p.viagemequipe, p.viagem_id, p.pessoa_id, coalesce(p.motorista, false), now());
    RETURN ns.api_resultado_ok(p.viagemequipe::text);
END $$;

CREATE FUNCTION servicos.api_viagemequipealterar(p servicos.tp_api_viagemequipe) RETURNS ns.api_resultado LANGUAGE plpgsql AS $$
DECLARE v_erro text := servicos.viagem_equipe_valida(p);
BEGIN
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    UPDATE servicos.viagensequipe SET pessoa_id = p.pessoa_id, motorista = coalesce(p.motorista, false), lastupdate = now()
    WHERE viagemequipe = p.viagemequipe;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Membro da equipe não encontrado'); END IF;
    RETURN ns.api_resultado_ok(p.viagemequipe::text);
END $$;

CREATE FUNCTION servicos.api_viagemequipeexcluir(p servicos.tp_api_viagemequipeexcluir) RETURNS ns.api_resultado LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM servicos.viagensequipe WHERE viagemequipe = p.viagemequipe;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Membro da equipe não encontrado'); END IF;
    RETURN ns.api_resultado_ok(p.viagemequipe::text);
END $$;

-- ViagemAtivoBaseNovoAPI / AlterarAPI / ExcluirAPI: an equipment slot of the trip. Filling a
-- delivery slot loads the equipment (the Romaneio's scan): its expedition item becomes Embarcado
-- and the equipment goes to Transporte (10).
CREATE TYPE servicos.tp_api_viagemativobasenovo AS (viagemobjetoservicobase uuid, viagem uuid, produto uuid, objetoservicobase uuid,
    viagem_retirada bool, observacao text);
CREATE TYPE servicos.tp_api_viagemativobasealterar AS (viagemobjetoservicobase uuid, viagem uuid, produto uuid, objetoservicobase uuid,
    viagem_retirada bool, observacao text, usuario uuid);
CREATE TYPE servicos.tp_api_viagemativobaseexcluir AS (viagemobjetoservicobase uuid);

CREATE FUNCTION servicos.api_viagemativobasenovo(p servicos.tp_api_viagemativobasenovo) RETURNS ns.api_resultado LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(nullif(p.viagemobjetoservicobase, '00000000-0000-0000-0000-000000000000'), gen_random_uuid());
BEGIN
    IF p.produto IS NULL THEN RETURN ns.api_resultado_erro('O produto não foi informado'); END IF;
    INSERT INTO servicos.viagensobjetosservicosbase (viagemobjetoservicobase, viagem, produto, objetoservicobase, viagem_retirada,
                                                     observacao, lastupdate, reagendado)
    VALUES (v_id, p.viagem, p.produto, p.objetoservicobase, coalesce(p.viagem_retirada, false), p.observacao, now(), false);
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION servicos.api_viagemativobasealterar(p servicos.tp_api_viagemativobasealterar) RETURNS ns.api_resultado LANGUAGE plpgsql AS $$
DECLARE v servicos.viagensobjetosservicosbase;
BEGIN
    SELECT * INTO v FROM servicos.viagensobjetosservicosbase WHERE viagemobjetoservicobase = p.viagemobjetoservicobase;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Equipamento da viagem não encontrado'); END IF;
    IF p.objetoservicobase IS NOT NULL AND NOT EXISTS (SELECT 1 FROM servicos.objetosservicosbase
                                                       WHERE objetoservicobase = p.objetoservicobase AND produto = v.produto) THEN
        RETURN ns.api_resultado_erro('O equipamento não é do produto deste item da viagem');
    END IF;
    IF p.objetoservicobase IS NOT NULL AND EXISTS (SELECT 1 FROM servicos.viagensobjetosservicosbase WHERE viagem = v.viagem
        AND objetoservicobase = p.objetoservicobase AND viagemobjetoservicobase <> v.viagemobjetoservicobase AND NOT reagendado) THEN
        RETURN ns.api_resultado_erro('Este item já foi embarcado!');
    END IF;
    UPDATE servicos.viagensobjetosservicosbase SET objetoservicobase = p.objetoservicobase, observacao = coalesce(p.observacao, observacao),
           lastupdate = now()
    WHERE viagemobjetoservicobase = p.viagemobjetoservicobase;
    IF p.objetoservicobase IS NOT NULL AND NOT v.viagem_retirada THEN
        UPDATE estoque.ra_itens ri SET status = 8, lastupdate = now() FROM estoque.ra
        WHERE ra.ra = ri.ra AND ra.documento = v.ordemservico_id AND ri.objetoservicobase = p.objetoservicobase AND ri.status IN (2, 4);
        UPDATE servicos.objetosservicosbase SET situacao = 10 WHERE objetoservicobase = p.objetoservicobase;
        PERFORM estoque.ra_historico(ra.ra, p.usuario, 'Equipamento embarcado na viagem')
        FROM estoque.ra WHERE ra.documento = v.ordemservico_id;
    END IF;
    RETURN ns.api_resultado_ok(p.viagemobjetoservicobase::text);
END $$;

CREATE FUNCTION servicos.api_viagemativobaseexcluir(p servicos.tp_api_viagemativobaseexcluir) RETURNS ns.api_resultado LANGUAGE plpgsql AS $$
BEGIN
    IF EXISTS (SELECT 1 FROM servicos.viagensobjetosservicosbase WHERE viagemobjetoservicobase = p.viagemobjetoservicobase
               AND ordemservico_id IS NOT NULL AND NOT reagendado) THEN
        RETURN ns.api_resultado_erro('O equipamento é de uma ordem de serviço da viagem: retire a ordem de serviço');
    END IF;
    DELETE FROM servicos.viagensobjetosservicosbase WHERE viagemobjetoservicobase = p.viagemobjetoservicobase;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Equipamento da viagem não encontrado'); END IF;
    RETURN ns.api_resultado_ok(p.viagemobjetoservicobase::text);
END $$;

-- MovimentoVeiculoNovoAPI / AlterarAPI / ExcluirAPI: exit (sinal 0) starts the vehicle's open trip,
-- entry (sinal 1) ends the trip in progress; deleting the movement undoes that.
CREATE TYPE servicos.tp_api_movimentoveiculo AS (movimentoveiculo uuid, veiculo uuid, data timestamp, sinal int4, viagem uuid, usuario uuid);
CREATE TYPE servicos.tp_api_movimentoveiculoexcluir AS (movimentoveiculo uuid);

CREATE FUNCTION servicos.api_movimentoveiculonovo(p servicos.tp_api_movimentoveiculo) RETURNS ns.api_resultado LANGUAGE plpgsql AS $$
DECLARE v_id uuid := coalesce(p.movimentoveiculo, gen_random_uuid());
BEGIN
    IF p.veiculo IS NULL THEN RETURN ns.api_resultado_erro('O veículo não foi informado'); END IF;
    IF (SELECT sinal FROM servicos.movimentosveiculos WHERE veiculo = p.veiculo ORDER BY data DESC LIMIT 1) = p.sinal THEN
        RETURN ns.api_resultado_erro('O último movimento deste veículo já foi uma ' || CASE p.sinal WHEN 0 THEN 'Saída' ELSE 'Entrada' END || '.');
    END IF;
    IF p.viagem IS NOT NULL AND NOT EXISTS (SELECT 1 FROM servicos.viagens WHERE viagem = p.viagem AND veiculo_id = p.veiculo
                                            AND situacao = CASE p.sinal WHEN 0 THEN 0 ELSE 1 END) THEN
        RETURN ns.api_resultado_erro('A viagem não está ' || CASE p.sinal WHEN 0 THEN 'aberta' ELSE 'em andamento' END || ' para este veículo');
    END IF;
    INSERT INTO servicos.movimentosveiculos (movimentoveiculo, veiculo, data, sinal, viagem, usuario)
    VALUES (v_id, p.veiculo, coalesce(p.data, now()), p.sinal, p.viagem, p.usuario);
    UPDATE servicos.viagens SET situacao = CASE p.sinal WHEN 0 THEN 1 ELSE 2 END,
           data_inicial = CASE p.sinal WHEN 0 THEN coalesce(p.data, now()) ELSE data_inicial END,
           data_final = CASE p.sinal WHEN 1 THEN coalesce(p.data, now()) ELSE data_final END
    WHERE viagem = p.viagem;
    RETURN ns.api_resultado_ok(v_id::text);
END $$;

CREATE FUNCTION servicos.api_movimentoveiculoalterar(p servicos.tp_api_movimentoveiculo) RETURNS ns.api_resultado LANGUAGE plpgsql AS $$
BEGIN
    UPDATE servicos.movimentosveiculos SET data = coalesce(p.data, data), usuario = coalesce(p.usuario, usuario)
    WHERE movimentoveiculo = p.movimentoveiculo;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Movimento do veículo não encontrado'); END IF;
    UPDATE servicos.viagens SET data_inicial = CASE p.sinal WHEN 0 THEN p.data ELSE data_inicial END,
           data_final = CASE p.sinal WHEN 1 THEN p.data ELSE data_final END
    WHERE viagem = p.viagem AND p.data IS NOT NULL;
    RETURN ns.api_resultado_ok(p.movimentoveiculo::text);
END $$;

CREATE FUNCTION servicos.api_movimentoveiculoexcluir(p servicos.tp_api_movimentoveiculoexcluir) RETURNS ns.api_resultado LANGUAGE plpgsql AS $$
DECLARE v servicos.movimentosveiculos;
BEGIN
    SELECT * INTO v FROM servicos.movimentosveiculos WHERE movimentoveiculo = p.movimentoveiculo;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Movimento do veículo não encontrado'); END IF;
    IF EXISTS (SELECT 1 FROM servicos.movimentosveiculos WHERE veiculo = v.veiculo AND data > v.data) THEN
        RETURN ns.api_resultado_erro('Só é possível excluir o último movimento do veículo');
    END IF;
    DELETE FROM servicos.movimentosveiculos WHERE movimentoveiculo = p.movimentoveiculo;
    UPDATE servicos.viagens SET situacao = v.sinal WHERE viagem = v.viagem;
    RETURN ns.api_resultado_ok(p.movimentoveiculo::text);
END $$;

-- VeiculoNovoAPI / AlterarAPI / ExcluirAPI (estoque.veiculos).
CREATE TYPE estoque.tp_api_veiculo AS (veiculo uuid, codigo text, placa text, renavam text, ano int4, modelo text, rntc text, empresa uuid);
CREATE TYPE estoque.tp_api_veiculoexcluir AS (veiculo uuid);

CREATE FUNCTION estoque.veiculo_valida(p estoque.tp_api_veiculo) RETURNS text LANGUAGE sql STABLE AS $$
    SELECT CASE WHEN p.codigo IS NULL THEN 'O código é obrigatório'
                WHEN p.placa IS NULL THEN 'A Placa é obrigatória'
                WHEN p.empresa IS NULL OR p.empresa = '00000000-0000-0000-0000-000000000000' THEN 'O Empresa é obrigatória'
                WHEN EXISTS (SELECT 1 FROM estoque.veiculos WHERE veiculo <> p.veiculo AND (codigo = p.codigo OR upper(placa) = upper(p.placa)))
                THEN 'Já existe um veículo com este código ou placa' END $$;

CREATE FUNCTION estoque.api_veiculonovo(p estoque.tp_api_veiculo) RETURNS ns.api_resultado LANGUAGE plpgsql AS $$
DECLARE v_erro text;
BEGIN
    p.veiculo := coalesce(nullif(p.veiculo, '00000000-0000-0000-0000-000000000000'), gen_random_uuid());
    v_erro := estoque.veiculo_valida(p);
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    INSERT INTO estoque.veiculos (veiculo, codigo, placa, renavam, ano, modelo, rntc, empresa)
    VALUES (p.veiculo, p.codigo, upper(p.placa), p.renavam, p.ano, p.modelo, p.rntc, p.empresa);
    RETURN ns.api_resultado_ok(p.veiculo::text);
END $$;

CREATE FUNCTION estoque.api_veiculoalterar(p estoque.tp_api_veiculo) RETURNS ns.api_resultado LANGUAGE plpgsql AS $$
DECLARE v_erro text := estoque.veiculo_valida(p);
BEGIN
    IF v_erro IS NOT NULL THEN RETURN ns.api_resultado_erro(v_erro); END IF;
    UPDATE estoque.veiculos SET codigo = p.codigo, placa = upper(p.placa), renavam = p.renavam, ano = p.ano, modelo = p.modelo,
           rntc = p.rntc, empresa = p.empresa
    WHERE veiculo = p.veiculo;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Veículo não encontrado'); END IF;
    RETURN ns.api_resultado_ok(p.veiculo::text);
END $$;

CREATE FUNCTION estoque.api_veiculoexcluir(p estoque.tp_api_veiculoexcluir) RETURNS ns.api_resultado LANGUAGE plpgsql AS $$
BEGIN
    IF EXISTS (SELECT 1 FROM servicos.viagens WHERE veiculo_id = p.veiculo) THEN
        RETURN ns.api_resultado_erro('O veículo está em viagens e não pode ser excluído');
    END IF;
    DELETE FROM servicos.movimentosveiculos WHERE veiculo = p.veiculo;
    DELETE FROM estoque.veiculos WHERE veiculo = p.veiculo;
    IF NOT FOUND THEN RETURN ns.api_resultado_erro('Veículo não encontrado'); END IF;
    RETURN ns.api_resultado_ok(p.veiculo::text);
END $$;
