using System;
using System.Windows.Forms;

namespace Caldazo.Sngpc.App.Sections.Common.Attributes
{
    /// <summary>
    /// Esse atributo deve ser utilizado sempre que um atributo do tipo ICollection for visível no grid.
    /// Assim, esse atributo informa que essa propriedade é um subgrupo. 
    /// Obs.: Ao utilizar esse atributo na definição das propriedades da classe, a ordenação das 
    /// colunas é alterada para o modo manual, ou seja, o DataGridView.SortMode passa a ser Program.
    /// Nesse cena as colunas serão criadas em ordem alfabética.
    /// Aviso: essa propriedade somente funciona se DataGridView for do tipo AutoGererateColumns = true
    /// </summary>
    public class GridChildrenAttribute : Attribute
    {
    }
}
