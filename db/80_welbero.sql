-- NF-e DF-e monitor (welbeRo): the documents it uploads and the answers of each query.
CREATE TABLE ns.notas_monitor_multinotas (
    id uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    chavene varchar(44),
    nsu varchar(15),
    upload boolean,
    id_estabelecimento uuid,
    cnpj_emitente varchar(14),
    razao_social_emitente varchar(150),
    serie varchar(3),
    numero varchar(9),
    emissao_data timestamptz,
    valordocumento numeric(15,2),
    xml bytea,
    data_criacao timestamp DEFAULT now(),
    codigo_evento varchar(6),
    endereco_mac varchar(17)
);

CREATE TABLE ns.eventos_monitor_multinotas (
    id uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    cstat varchar(3),
    xmotivo text,
    ultnsu varchar(15),
    id_estabelecimento uuid,
    endereco_mac varchar(17),
    data_criacao timestamp DEFAULT now()
);
