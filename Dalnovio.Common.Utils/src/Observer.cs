using System;
using System.Collections.Generic;

namespace Dalnovio.Common.Utils
{
    /// <summary>
    /// Keeps, for each registered context, a list of action codes and callbacks; every public
    /// method locks the dictionary.
    /// </summary>
    public class Observer
    {
        // Lista de contextos e funções que dever ser executadas.        
        Dictionary<Object, List<Tuple<int, ObserverAction>>> Contexts = new Dictionary<Object, List<Tuple<int, ObserverAction>>>();

        /// <summary>
        /// Each context can be registered only once; the return value allows chained calls.
        /// </summary>
        public Observer RegisterContext(Object a_context)
        {
            lock (Contexts)
            {
                // A null context makes the dictionary throw an ArgumentNullException before the
                // message is built.
                if (Contexts.ContainsKey(a_context))
                    throw new Exception(String.Format("O contexto [{0}] já foi inserido no observer.", a_context.ToString()));

                Contexts.Add(a_context, new List<Tuple<int, ObserverAction>>());

                return this;
            }
        }

        /// <summary>
        /// The context must be registered first; the same action code may be added several times,
        /// and each copy runs.
        /// </summary>
        public Observer RegisterContextAction(Object a_context, int a_action, ObserverAction a_job)
        {
            lock (Contexts)
            {
                if (!Contexts.ContainsKey(a_context))
                    throw new Exception(String.Format("O contexto [{0}] não foi inserido no observer.", a_context.ToString()));

                Contexts[a_context].Add(new Tuple<int, ObserverAction>(a_action, a_job));

                return this;
            }
        }

        /// <summary>
        /// Removing an unknown context does nothing.
        /// </summary>
        public void Unregister(Object a_context)
        {
            lock (Contexts)
            {
                if (Contexts.ContainsKey(a_context))
                    Contexts.Remove(a_context);
            }
        }

        /// <summary>
        /// Removes every callback for that action code in the context.
        /// </summary>
        public void UnregisterAction(Object a_context, int a_action)
        {
            lock (Contexts)
            {
                if (Contexts.ContainsKey(a_context))
                    Contexts[a_context].RemoveAll(x => x.Item1 == a_action);
            }
        }

        /// <summary>
        /// Notifica uma mudança de um objeto.
        /// </summary>
        /// <param name="a_action"></param>
        /// <param name="a_sender"></param>
        public void NotifyChange(int a_action, Object a_sender = null)
        {
            // Callbacks run while the lock is held, so a callback that waits on another thread
            // which needs this observer will deadlock; the same thread can re-enter.
            lock (Contexts)
            {
                // Cria uma cópia do contexto para trabalhar só com a cópia para a lista não ser modificada deste momento em diante.
                List<List<Tuple<int, ObserverAction>>> contextos = CopiarContexto();

                // Executa todos os jobs
                foreach (List<Tuple<int, ObserverAction>> contexto in contextos)
                {
                    // Obtém todas as funções do contexto
                    foreach (Tuple<int, ObserverAction> observer_action in contexto.FindAll(x => x.Item1.Equals(a_action)))
                    {
                        // Executa a função.
                        observer_action.Item2(a_sender);
                    }
                }
            }
        }

        /// <summary>
        /// Makes a shallow copy, so callbacks that register or unregister during a notification do
        /// not change the lists being enumerated.
        /// </summary>
        private List<List<Tuple<int, ObserverAction>>> CopiarContexto()
        {
            // Cria o resultado.
            List<List<Tuple<int, ObserverAction>>> resultado = new List<List<Tuple<int, ObserverAction>>>();

            // Copia os contextos.
            foreach (List<Tuple<int, ObserverAction>> observerActions in Contexts.Values)
            {
                // Cria o contexto
                List<Tuple<int, ObserverAction>> actions = new List<Tuple<int, ObserverAction>>();

                // Copia as ações.
                foreach (Tuple<int, ObserverAction> observerAction in observerActions)
                    actions.Add(observerAction);

                // Adiciona o contexto
                resultado.Add(actions);
            }
                
            
            return resultado;
        }
    }
}
