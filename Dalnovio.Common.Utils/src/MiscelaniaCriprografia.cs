/*
 * Turns a string into hyphen-terminated decimal numbers and back, using RSA-style modular
 * exponentiation with a fixed key. Codificar writes each character as its code plus 1000, cuts the
 * digit string into small chunks that never start with '0', and cubes each chunk modulo 436141.
 * Descodificar raises each number to NumD modulo 436141, joins the digits and reads them back four
 * per character. ElevarMod and ModReal do the modular arithmetic for both.
 */
using System;

/*********************************************************
 -- Classe Criptografar:
    - Funcoes: Codificar e Descodificar strings
 
     Idealizado em função da limitação do windows na
     parametrização de informações de "longa" string em
     relação a mais de um argumento. A codificação realizada
     facilita a utilização de Encrypt e Decrypt sem se preocupar
     erro nos caracteres de codificação
*********************************************************/
namespace Dalnovio.Common.Utils
{
    public static class MiscelaniaCriprografia
    {
        //Constantes para criptografia RSA
        private const int PrimoP = 587;
        /// <summary>
        /// 436141, the modulus written as a literal in both methods, equals 587 * 743.
        /// </summary>
        private const int PrimoQ = 743;
        private const int NumE = 3;
        /// <summary>
        /// Inverse of NumE: (587-1)*(743-1) = 434812, and 3 * 289875 = 869625 = 2 * 434812 + 1, so
        /// cubing a chunk and then raising it to NumD modulo 436141 returns the chunk.
        /// </summary>
        private const int NumD = 289875;

        /// <summary>
        /// Each encoded block ends with one '-', so this count is the number of blocks Descodificar
        /// reads.
        /// </summary>
        private static Int32 QtdBlocos(String a_texto)
        {
            int _qtdLinhas = 0;

            foreach (char _carac in a_texto)
            {
                _qtdLinhas = (_carac == '-') ? (_qtdLinhas + 1) : _qtdLinhas;
            }

            return (_qtdLinhas);
        }

        //Funcao de divisao real
        private static Double ModReal(Double a_numero, Double a_classe)
        {
            // The floored quotient keeps the result in [0, a_classe) for non-negative input:
            // 1191016 mod 436141 = 1191016 - 2 * 436141 = 318734.
            Double _quociente = Convert.ToInt32(Math.Floor(a_numero / a_classe));

            return (a_numero - (_quociente * a_classe));

        }

        /// <summary>
        /// Does one multiply and reduce per unit of exponent, so decoding costs 289875 steps per
        /// block. Reducing each time keeps products below 436141 squared, which a double holds
        /// exactly. The exponent must be a whole number that counting up from 0 reaches.
        /// </summary>
        private static Double ElevarMod(Double a_base, Double a_expoente, Double a_nro)
        {
            Double _contador = 0;
            Double _resultado = 1;

            while (_contador != a_expoente)
            {
                _resultado *= a_base;

                _resultado = ModReal(_resultado, a_nro);

                _contador++;
            }
            return _resultado;
        }

        public static String Codificar(String a_codigo)
        {
            String _acumula = String.Empty;
            String _letrasgeradas = String.Empty;
            String _codbase76800 = String.Empty;

            Int32 _raizquadrada, _ind;

            // 'A' (65) becomes '1065'; codes below 9000 give exactly four digits, the width
            // Descodificar reads back.
            foreach (Char _caractere in a_codigo)
            {
                _acumula += (_caractere + 1000).ToString();
            }

            // Verifica letras maiores que 3 algarismos ou seja maiores que 999
            _codbase76800 = String.Empty;

            _ind = 0;
            // A chunk grows one digit at a time while its value is under 50 and is emitted once it
            // reaches 50, so chunks stay below 500 and below the modulus. Leading zeros would
            // vanish when decoding turns the number back into digits, so no chunk may start with
            // '0'. For 'A', '1065' grows to '1', '10' and then '106'; 106 is emitted as 318734,
            // then the last '5' as 125, giving '318734-125-'.
            while (_ind <= (_acumula.Length - 1))
            {
                _codbase76800 += _acumula[_ind].ToString();

                Int32 _num1486067 = Convert.ToInt32(_codbase76800);

                if ((_num1486067 >= 50) && (_num1486067 < 436141))
                {
                    // Emits now unless a '0' comes next, which would otherwise begin the following
                    // chunk.
                    if ((_ind == (_acumula.Length - 1)) || !(_acumula[_ind + 1].Equals('0')))
                    {
                        _raizquadrada = Convert.ToInt32(Math.Floor(ElevarMod((Int32)_num1486067, 3, 436141)));
                        _codbase76800 = _raizquadrada.ToString();
                        _letrasgeradas = _letrasgeradas + _codbase76800 + "-";
                        _ind = _ind + 1;
                        _codbase76800 = String.Empty;
                        continue;
                    }
                }

                if ((_num1486067 >= 50) && (_num1486067 < 436141))
                {
                    // The next digit is '0', so the chunk is shortened and the next one starts on
                    // a nonzero digit. For 'd' ('1100'), at '110' both the current and next digits
                    // are '0', so two digits are dropped and 1 is emitted as 1. _ind then steps
                    // back so the next chunk is '100', emitted as 127718, giving '1-127718-'.
                    if (_acumula[_ind + 1].Equals("0"[0]))
                    {
                        if (_acumula[_ind] == ('0'))
                        {
                            _codbase76800 = _codbase76800.Substring(0, _codbase76800.Length - 2);
                            _num1486067 = Convert.ToInt32(_codbase76800);
                            _raizquadrada = Convert.ToInt32(Math.Floor(ElevarMod((Int32)_num1486067, 3, 436141)));
                            _codbase76800 = _raizquadrada.ToString();
                            _letrasgeradas = _letrasgeradas + _codbase76800 + "-";

                            _ind = _ind - 1;
                            _codbase76800 = String.Empty;
                        }
                        else
                        {
                            // The current digit is nonzero, so only it is dropped and _ind is
                            // kept; that digit then starts the next chunk ahead of the '0'.
                            _codbase76800 = _codbase76800.Substring(0, _codbase76800.Length - 1);
                            _num1486067 = Convert.ToInt32(_codbase76800);
                            _raizquadrada = Convert.ToInt32(Math.Floor(ElevarMod((Int32)_num1486067, 3, 436141)));
                            _codbase76800 = _raizquadrada.ToString();
                            _letrasgeradas = _letrasgeradas + _codbase76800 + "-";

                            _codbase76800 = String.Empty;
                        }

                        continue;
                    }
                }

                // A chunk still under 50 at the last digit is emitted anyway.
                if ((_num1486067 < 50) && (_ind == (_acumula.Length - 1)))
                {
                    _raizquadrada = Convert.ToInt32(Math.Floor(ElevarMod((Int32)_num1486067, 3, 436141)));
                    _codbase76800 = _raizquadrada.ToString();
                    _letrasgeradas = _letrasgeradas + _codbase76800 + "-";

                    _ind = _ind + 1;
                    _codbase76800 = String.Empty;
                    continue;
                }

                // Under 50 with '0' next, the zero joins this chunk rather than starting one.
                if ((_num1486067 < 50) && (_acumula[_ind + 1].Equals('0')))
                {
                    if ((_num1486067 * 10) >= 436141)
                    {
                        if (_acumula[_ind] == ('0'))
                        {
                            _codbase76800 = _codbase76800.Substring(0, _codbase76800.Length - 1);
                            _num1486067 = Convert.ToInt32(_codbase76800);
                            _raizquadrada = Convert.ToInt32(Math.Floor(ElevarMod((Int32)_num1486067, 3, 436141)));
                            _codbase76800 = _raizquadrada.ToString();
                            _letrasgeradas = _letrasgeradas + _codbase76800 + "-";

                            _letrasgeradas = _letrasgeradas + "00" + "-";

                            _ind = _ind + 2;
                            _codbase76800 = String.Empty;
                            continue;
                        }
                        else
                        {
                            _codbase76800 = _codbase76800.Substring(0, _codbase76800.Length - 1);
                            _num1486067 = Convert.ToInt32(_codbase76800);
                            _raizquadrada = Convert.ToInt32(Math.Floor(ElevarMod((Int32)_num1486067, 3, 436141)));
                            _codbase76800 = _raizquadrada.ToString();
                            _letrasgeradas = _letrasgeradas + _codbase76800 + "-";
                        }
                        _codbase76800 = String.Empty;
                        continue;
                    }
                    _ind = _ind + 1;
                    continue;
                }

                if (_num1486067 >= 436141)
                {
                    _codbase76800 = _codbase76800.Substring(0, _codbase76800.Length - 1);
                    _num1486067 = Convert.ToInt32(_codbase76800);
                    _raizquadrada = Convert.ToInt32(Math.Floor(ElevarMod((Int32)_num1486067, 3, 436141)));
                    _codbase76800 = _raizquadrada.ToString();
                    _letrasgeradas = _letrasgeradas + _codbase76800 + "-";
                    _codbase76800 = String.Empty;
                }
                else
                {
                    // Under 50 with a nonzero digit next, the chunk keeps growing.
                    _ind = _ind + 1;
                }
            }
            return _letrasgeradas;
        }

        /// <summary>
        /// Reverses Codificar. Each block before a '-' is raised to NumD modulo 436141 and its
        /// decimal digits are appended, so '318734-125-' gives '1065'. Every four digits minus 1000
        /// then form one character, 65 giving 'A'. Text after the last '-' and digits beyond the
        /// last full group of four are ignored.
        /// </summary>
        public static String Descodificar(this String a_codigo)
        {
            int _qtdLinhas;

            _qtdLinhas = QtdBlocos(a_codigo);

            Int32 _contlinhas = 1;
            Int32 _vai_carac = 0;
            String _carac = String.Empty;
            String _newvar = String.Empty;

            while (_contlinhas <= _qtdLinhas)
            {
                _carac = String.Empty;
                while (a_codigo[_vai_carac] != '-')
                {
                    _carac += a_codigo[_vai_carac].ToString();
                    _vai_carac++;
                }

                // A '00' block is copied as two zero digits without decryption.
                if (!_carac.Equals("00"))
                {
                    _carac = Convert.ToInt32(Math.Floor(ElevarMod(Convert.ToInt32(_carac), NumD, 436141))).ToString();
                    _newvar += _carac;
                    _vai_carac = _vai_carac + 1;
                }
                else
                {
                    _newvar += "00";
                    _vai_carac = _vai_carac + 1;
                }

                _contlinhas++;
            }

            _carac = String.Empty;
            String _vaitexto = String.Empty;

            if (!_newvar.Equals(String.Empty))
            {
                for (int _strindex = 0; _strindex <= (_newvar.Length - 1); _strindex++)
                {
                    if (((_strindex + 1) % 4) != 0)
                    {
                        _carac += _newvar[_strindex].ToString();
                    }
                    else
                    {
                        _carac += _newvar[_strindex].ToString();

                        _vaitexto += Convert.ToChar(Convert.ToInt32(_carac) - 1000).ToString();
                        _carac = String.Empty;
                    }
                }
            }
            // Empty input, or input with no '-', gives an empty string.
            return _vaitexto;
        }
    }
}
