-- Core tables of schema ns.
CREATE TABLE ns.estabelecimentos (
    estabelecimento uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    codigo varchar(30),
    descricao varchar(150),
    empresa uuid,
    raizcnpj varchar(8),
    ordemcnpj varchar(6),
    ibge varchar(7),
    nomefantasia text,
    id_pessoa uuid,
    rntc text,
    prefixo_num_serie text
);
