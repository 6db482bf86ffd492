/*
 * Answers whether a contract is an inter-branch transfer or an asset sale, accepting the contract
 * entity, its id or a simple wrapper; the id and wrapper overloads funnel into the entity
 * overloads, which delegate the decision to the entity itself. Every overload answers false for a
 * null argument, including when the id lookup yields null.
 */
using System;
namespace Dalnovio.Feature.Contrato
{
    public class ContratoService
    {
        /// <summary>
        /// Each access builds a new ContratoController, so no controller state is kept between
        /// calls.
        /// </summary>
        protected ContratoController Controller { get { return new ContratoController(); } }

        public Boolean ContratoDeTransferencia(ContratoEntity Contrato)
        {
            if(Contrato == null)
                return false;

            return Contrato.DeTransferenciaEntreFiliais();
        }

        public Boolean ContratoDeVendaDeAtivos(ContratoEntity Contrato)
        {
            if(Contrato == null)
                return false;
            
            return Contrato.DeVendaDeAtivos();
        }
        
        public Boolean ContratoDeTransferencia(Guid IdContrato)
        {
            // Loads the contract by id; if RetrieveById returns null, the entity overload turns
            // that into false.
            return ContratoDeTransferencia(Controller.RetrieveById(IdContrato));
        }

        public Boolean ContratoDeVendaDeAtivos(Guid IdContrato)
        {
            return ContratoDeVendaDeAtivos(Controller.RetrieveById(IdContrato));
        }

        public Boolean ContratoDeTransferencia(ContratoSimpleEntity Contrato)
        {
            if(Contrato == null)
                return false;

            // Passes the wrapper's contrato member on to the overload that matches its type.
            return ContratoDeTransferencia(Contrato.contrato);
        }

        public Boolean ContratoDeVendaDeAtivos(ContratoSimpleEntity Contrato)
        {
            if(Contrato == null)
                return false;

            // Passes the wrapper's contrato member on to the overload that matches its type.
            return ContratoDeVendaDeAtivos(Contrato.contrato);
        }
    }
}
