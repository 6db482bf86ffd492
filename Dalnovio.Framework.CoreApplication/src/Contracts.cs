/*
 * Describes an application menu as a tree: an application returns its pages, each page returns
 * captioned groups, and each group returns routes whose Execute delegate is called with a parent
 * control. A route carries an id, caption, image, display kind and two disable flags, and a
 * combo-box route also carries a bindable list. A separate interface wraps a route delegate with
 * optional error handling. Two enums with Description attributes list access modules and
 * operations for user profiles.
 */
using Dalnovio.Common.Utils;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System;

namespace Dalnovio.Framework.CoreApplication
{
	#region Delegates

	/// <summary>
	/// Signature of every route action; the caller supplies the control the action works against.
	/// </summary>
	public delegate void CoreApplicationRouteExecute(Control a_parent);

	#endregion

	#region Interfaces

	public interface ICoreApplication
	{
		ApplicationType GetApplication();

		List<ICoreApplicationPage> GetPages();
	}

	/// <summary>
	/// Three display kinds a route can declare, read from ICoreApplicationRoute.Type.
	/// </summary>
	public enum RouteType
	{
		SmallButton,
		LargeButton,
		ComboBox
	}

	/// <summary>
	/// A leaf of the page → group → route tree; Execute may be null until assigned.
	/// </summary>
	public interface ICoreApplicationRoute
	{
		Guid Id { get; set; }

		string Caption { get; set; }

		RouteType Type { get; set; }

		Image Image { get; set; }

		CoreApplicationRouteExecute Execute { get; set; }

		bool DisableWhenLogoutUser { get; set; }

		bool DisableWhenLogoutEntidadeEmpresarial { get; set; }
	}

	/// <summary>
	/// Extends a route with data to bind when Type is ComboBox, plus an IsSession flag.
	/// </summary>
	public interface ICoreApplicationRouteComboBox : ICoreApplicationRoute
	{
		List<Object> ListToBind { get; set; }

		bool IsSession { get; set; }
	}

	public interface ICoreApplicationPage
	{
		string GetCaption();

		Image GetImage();

		List<ICoreApplicationPageGroup> GetPageGroups();
	}

	public interface ICoreApplicationPageGroup
	{
		string GetCaption();

		List<ICoreApplicationRoute> GetRoutes();
	}

	public interface ISafelyExecuteRouteAction
	{
		/// <summary>
		/// Returns a delegate of the same signature, so the result can be stored in a route's
		/// Execute in place of the original; OnError defaults to null when omitted.
		/// </summary>
		CoreApplicationRouteExecute GuardRouteAction(CoreApplicationRouteExecute ExecuteAction, Action<Exception> OnError = null);
	}

	#endregion

	#region Enums

	/// <summary>
	/// Each member has an explicit integer, so its number stays fixed even if members are
	/// reordered; the Description text is the Portuguese label, which can differ from the member
	/// name (Produtos is labelled "Produto").
	/// </summary>
	public enum ModuloAcessoPerfilUsuario
	{
		[System.ComponentModel.Description("Sistema")]
		Sistema = 0,
		[System.ComponentModel.Description("Parceiros")]
		Parceiros = 1,
		[System.ComponentModel.Description("Produto")]
		Produtos = 2,
		[System.ComponentModel.Description("Pedido")]
		Pedidos = 3,
		[System.ComponentModel.Description("Ordem de Serviço")]
		OrdemServico = 4,
		[System.ComponentModel.Description("Relatório de Faturamento")]
		RelatorioFaturamento = 5,
		[System.ComponentModel.Description("Contrato")]
		Contrato = 6,
		[System.ComponentModel.Description("Expedição")]
		Expedicao = 7
    }

    /// <summary>
    /// Explicit values 0 to 20 in sequence; a new operation must take a number not already used to
    /// avoid two members sharing one value.
    /// </summary>
    public enum OperacaoAcessoPerfilUsuario
    {
        [System.ComponentModel.Description("Consultar")]
        Consultar = 0,
        [System.ComponentModel.Description("Criar")]
        Criar = 1,
        [System.ComponentModel.Description("Alterar")]
        Alterar = 2,
        [System.ComponentModel.Description("Excluir")]
        Excluir = 3,
        [System.ComponentModel.Description("Exportar")]
        Exportar = 4,
        [System.ComponentModel.Description("Desconto")]
        Desconto = 5,
        [System.ComponentModel.Description("Alterar produto de equipamento")]
        AlterarProdutoEquipamento = 6,
        [System.ComponentModel.Description("Alterar categoria do produto")]
        AlterarCategoriaProduto = 7,
        [System.ComponentModel.Description("Alterar prefixo de número de série")]
        AlterarPrefixoNumeroSerie = 8,
        [System.ComponentModel.Description("Alterar Tipo de Negócio")]
        AlterarTipoNegocio = 9,
        [System.ComponentModel.Description("Remover Item de Contrato")]
        RemoverItem = 10,
        [System.ComponentModel.Description("Desfazer Encerramento")]
        DesfazerEncerramento = 11,
        [System.ComponentModel.Description("Adicionar Item Montagem")]
        AdicionarItemMontagem = 12,
        [System.ComponentModel.Description("Desfazer Confirmação")]
        DesfazerConfirmacao = 13,
        [System.ComponentModel.Description("Trocas de Prestador Acima de Sete Dias")]
        TrocaPrestadorAcimaSeteDias = 14,
        [System.ComponentModel.Description("Aplicar data de início menor que data de entrega")]
        DataInicioMenorDataEntrega = 15,
        [System.ComponentModel.Description("Alterar número de série do equipamento")]
        AlterarNumeroSerieEquipamento = 16,
        [System.ComponentModel.Description("Inativar equipamento")]
        InativarEquipamento = 17,
        [System.ComponentModel.Description("Criar / Alterar Grupos de estoques")]
        CriarAlterarGruposDeEstoques = 18,
        [System.ComponentModel.Description("Editar Item Montagem")]
        EditarItemMontagem = 19,
        [System.ComponentModel.Description("Excluir Item Montagem")]
        ExcluirItemMontagem = 20
    }

    #endregion
}
