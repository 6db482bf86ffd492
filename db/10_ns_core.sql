-- Core tables of schema ns.
CREATE TABLE ns.estabelecimentos (
    estabelecimento uuid PRIMARY KEY DEFAULT gen_random_uuid(),
    codigo varchar(30),
    descricao varchar(150),
    empresa uuid,
    raizcnpj varchar(8),
    ordemcnpj varchar(6),
    ibge varchar(7)
);
