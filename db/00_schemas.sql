-- Schemas of the system's database.
CREATE SCHEMA ns;
CREATE SCHEMA crm;
CREATE SCHEMA locacoes;
CREATE SCHEMA servicos;
CREATE SCHEMA estoque;
CREATE SCHEMA financas;
CREATE SCHEMA nsview;
