using System;

namespace Dalnovio.Common.Utils
{

    /// <summary>
    /// Validates individual and company tax IDs by their two mod-11 check digits; neither method
    /// checks for repeated-digit inputs.
    /// </summary>
    public static class MiscelaniaValida
    {

        #region Métodos públicos

        /// <summary>
        /// Verifica se o CNPJ é válido.
        /// </summary>
        /// <param name="cnpj">CNPJ a ser verificado.</param>
        /// <returns></returns>
        public static bool IsCnpj(string cnpj)
        {
            // Valores multiplicadores do primeiro cálculo
            int[] multiplicadoresNumeros = new int[] { 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 };

            // Valores multiplicadores do segundo cálculo
            int[] multiplicadoresLetras = new int[] { 6, 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 };

            // Padroniza o cnpj, caso seja diferente
            cnpj = (cnpj ?? string.Empty).Trim();
            cnpj = cnpj.OnlyAlphaNumeric();

            // Verifica se tem 14 dígitos
            if (cnpj.Length != 14)
                return false;

            // Verifica se os últimos dígitos são números (dígito verificador)
            if (!char.IsDigit(cnpj[12]) || !char.IsDigit(cnpj[13]))
                return false;

            // Calcula o dígito verificador 1
            int soma = 0;
            // The first 12 characters are the base; they may hold uppercase letters, so only the
            // last two must be digits.
            string base1 = cnpj.Substring(0, 12);

            for (int i = 0; i < 12; i++)
            {
                int valor = GetCnpjCharValue(base1[i]);
                // Any character outside 0-9 and A-Z makes the whole ID invalid rather than
                // throwing.
                if (valor < 0) return false;
                soma += valor * multiplicadoresNumeros[i];
            }

            int resto = soma % 11;
            // Mod-11 rule: remainders 0 and 1 give digit 0, otherwise 11 minus the remainder, so
            // the digit is always 0 to 9.
            int digito1 = resto < 2 ? 0 : 11 - resto;

            // Calcula o dígito verificador 2
            soma = 0;
            // The second digit is computed over the base plus the first digit, 13 characters, with
            // weights starting at 6.
            string baseComDigito1 = base1 + digito1.ToString();

            for (int i = 0; i < 13; i++)
            {
                int valor = GetCnpjCharValue(baseComDigito1[i]);
                if (valor < 0) return false;
                soma += valor * multiplicadoresLetras[i];
            }

            resto = soma % 11;
            int digito2 = resto < 2 ? 0 : 11 - resto;

            // Verificação final
            string digitosCalculados = digito1.ToString() + digito2.ToString();
            // EndsWith works here because the length was already fixed at 14, so it compares
            // exactly positions 12 and 13.
            return cnpj.EndsWith(digitosCalculados);
        }

        /// <summary>
        /// Converte um caractere do CNPJ em valor numérico para cálculo.
        /// </summary>
        private static int GetCnpjCharValue(char c)
        {
            // Dígitos e letras valem o código do caractere menos 48
            if (c >= '0' && c <= '9')
                return c - 48;

            // Letters use the same offset as digits, so 'A' is 17 and 'Z' is 42.
            if (c >= 'A' && c <= 'Z')
                return c - 48;

            // Qualquer outro caractere é inválido
            return -1;
        }

        /// <summary>
        /// A null input throws on Trim, and only dots and dashes are stripped, so any other
        /// separator makes the length check fail.
        /// </summary>
        public static bool IsCpf(string cpf)
        {
            // Multiplicadores do primeiro cálculo (9 dígitos -> 10, 9, 8, 7, 6, 5, 4, 3, 2)
            int[] multiplicadores1 = new int[] { 10, 9, 8, 7, 6, 5, 4, 3, 2 };

            // Multiplicadores do segundo cálculo (10 dígitos -> 11, 10, 9, 8, 7, 6, 5, 4, 3, 2)
            int[] multiplicadores2 = new int[] { 11, 10, 9, 8, 7, 6, 5, 4, 3, 2 };

            // Remove espaços, pontos e traços
            cpf = cpf.Trim();
            cpf = cpf.Replace(".", "").Replace("-", "");

            // Verifica o tamanho
            if (cpf.Length != 11)
            {
                // Non-digit characters of the right length are not rejected here; the digit
                // loop below rejects them instead.
                return false;
            }

            // Pega os 9 primeiros dígitos
            string cpfInicial = cpf.Substring(0, 9);

            // String que receberá o dígito verificador
            string digito;

            // Variável utilizada no cálculo
            int resto;

            // Soma inicial do primeiro dígito verificador
            int soma = 0;

            // Percorre os 9 primeiros dígitos para calcular o primeiro dígito verificador
            for (int i = 0; i < 9; i++)
            {
                // Multiplica cada dígito pelo seu multiplicador
                if (cpfInicial[i] < '0' || cpfInicial[i] > '9') return false;
                soma += Int32.Parse(cpfInicial[i].ToString()) * multiplicadores1[i];
            }

            // Resto da divisão do somatório por 11
            resto = soma % 11;

            // Regra do módulo 11: se o resto for menor que 2, o dígito é 0;
            // caso contrário, o dígito é 11 - resto
            if (resto < 2)
            {
                // Remainders 0 and 1 both give check digit 0.
                resto = 0;
            }
            else
            {
                // For example, a sum of 295 leaves 295 % 11 = 9, so the digit is 11 - 9 = 2.
                resto = 11 - resto;
            }

            // Concatena o primeiro dígito verificador
            digito = resto.ToString();

            // Atualiza a base com o primeiro dígito calculado
            cpfInicial = cpfInicial + digito;

            // Zera a soma para calcular o segundo dígito verificador
            soma = 0;

            // Percorre os 10 dígitos (9 iniciais + 1º verificador) para calcular o segundo dígito
            for (int i = 0; i < 10; i++)
            {
                // Multiplica cada dígito pelo seu multiplicador
                soma += Int32.Parse(cpfInicial[i].ToString()) * multiplicadores2[i];
            }

            // Resto da divisão do somatório por 11
            resto = soma % 11;

            // Regra do módulo 11: se o resto for menor que 2, o dígito é 0;
            // caso contrário, o dígito é 11 - resto
            if (resto < 2)
            {
                resto = 0;
            }
            else
            {
                resto = 11 - resto;
            }

            // Concatena o segundo dígito verificador
            digito = digito + resto.ToString();

            // Verifica se o CPF informado termina com os dois dígitos calculados
            return cpf.EndsWith(digito);
        }

        #endregion

    }
}
