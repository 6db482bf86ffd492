-- Tabela Padrão: the reference rows the read-only browsers (Tipo de Logradouro, Município, CNAE)
-- and the address lookups (país) list; a starting set, not the full official tables.

INSERT INTO ns.tiposlogradouros (tipologradouro, descricao) VALUES
    ('R', 'Rua'), ('AV', 'Avenida'), ('AL', 'Alameda'), ('TV', 'Travessa'), ('PC', 'Praça'), ('ROD', 'Rodovia'),
    ('EST', 'Estrada'), ('LGO', 'Largo'), ('VL', 'Vila'), ('Q', 'Quadra');

INSERT INTO ns.paises (pais, nome) VALUES ('1058', 'Brasil'), ('0639', 'Argentina'), ('5860', 'Paraguai'), ('8451', 'Uruguai');

INSERT INTO ns.municipios (ibge, nome, uf) VALUES
    ('3550308', 'São Paulo', 'SP'), ('3509502', 'Campinas', 'SP'), ('3304557', 'Rio de Janeiro', 'RJ'),
    ('3106200', 'Belo Horizonte', 'MG'), ('5300108', 'Brasília', 'DF'), ('4106902', 'Curitiba', 'PR'),
    ('4314902', 'Porto Alegre', 'RS'), ('2927408', 'Salvador', 'BA'), ('2611606', 'Recife', 'PE'), ('2304400', 'Fortaleza', 'CE');

INSERT INTO ns.cnaes (cnae, descricao, cnaepai) VALUES
    ('7732', 'Aluguel de máquinas e equipamentos para construção e engenharia civil', NULL),
    ('7732201', 'Aluguel de máquinas e equipamentos para construção sem operador, exceto andaimes', '7732'),
    ('7732202', 'Aluguel de andaimes', '7732'),
    ('7739', 'Aluguel de máquinas e equipamentos não especificados anteriormente', NULL),
    ('7739099', 'Aluguel de outras máquinas e equipamentos comerciais e industriais, sem operador', '7739'),
    ('4930202', 'Transporte rodoviário de carga, exceto produtos perigosos e mudanças, intermunicipal', NULL);
