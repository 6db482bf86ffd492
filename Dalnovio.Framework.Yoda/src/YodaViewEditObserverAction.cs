namespace Dalnovio.Framework.Yoda {
    /// <summary>
    /// Notifications exchanged between screens and grids. Numbers are explicit, so handlers
    /// switching on integers stay valid only if existing values never change.
    /// </summary>
    public enum YodaViewEditObserverAction : int
    {
        /// <summary>
        /// Ocorre após uma atualização no banco de dados.
        /// </summary>
        Updated = 0,

        /// <summary>
        /// Ocorre antes da exclusão de um registro.
        /// </summary>
        Deleting = 1,

        /// <summary>
        /// Ocorre após a exclusão de um registro.
        /// </summary>
        Deleted = 2,
        
        /// <summary>
        /// Ocorre após a edição de um valor.
        /// </summary>
        EditValueChanged = 3,

        /// <summary>
        /// Ocorre a cada mudança do registro Current.
        /// </summary>
        ChangedCurrent =  4,

        /// <summary>
        /// Ocorrer antes de uma pesquisa no TableBrowserLayout.
        /// </summary>
        Searching = 5,

        /// <summary>
        /// Todos os CTLs do dataset estão em branco.
        /// </summary>
        Empty = 6,

        /// <summary>
        /// Novo registro adicionado.
        /// </summary>
        NewRecord = 7,

        /// <summary>
        /// Asks observers to reload the current record.
        /// </summary>
        RefreshRecord = 8,

        /// <summary>
        /// Ocorre a cada mudança da propriedade Count do ResultSet, ou seja, mudanças na quantidade de registros.
        /// Recomedado atualização dos agregadores.
        /// </summary>
        ChangedResultSetCount = 9,

        /// <summary>
        /// Requests observers to attach their handlers; UnregisterEvents undoes this.
        /// </summary>
        RegisterEvents = 10,

        UnregisterEvents = 11,

        /// <summary>
        /// Requests conversion of data to another observer's form.
        /// </summary>
        ParserTo = 12,


        /// <summary>
        /// Enviar o estado atual.
        /// </summary>
        SendCurrentState = 13,

        /// <summary>
        /// Enviar o estado antigo.
        /// </summary>
        SendOldState = 14,

        /// <summary>
        /// Asks detail views to reload for the current master record.
        /// </summary>
        RefreshDetails = 15,

        /// <summary>
        /// Query actions: observers answer with state, current record, or emptiness.
        /// </summary>
        GetState = 16,

        GetCurrent = 17,

        VerifyIfDataSourceIsEmpty = 18,

        /// <summary>
        /// Evento que informa que a linha foi clicada ou o enter pressionado.
        /// </summary>
        Selected = 19,

        /// <summary>
        /// Reposiciona o Pesquisar do modo grid.
        /// </summary>
        SetSearchText = 20,

        /// <summary>
        /// Atualizar camada de apresentação.
        /// </summary>
        RefreshBrowser = 21,

        /// <summary>
        /// Status notices after a save or a delete, and the lookups after they were filled.
        /// </summary>
        ChangeClearStatus = 22,

        ChangeDeleteStatus = 23,

        UpdateLookup = 24
    }
}
