/*
 * Holds a CNPJ and cUfAutor. ProcessarRetorno compares cnpj with each note's recipient.
 */
namespace welbeRo.Classes
{
    class Estabelecimento
    {
        public string cnpj { get; set; }
        public string cUfAutor { get; set; }
    }
}
