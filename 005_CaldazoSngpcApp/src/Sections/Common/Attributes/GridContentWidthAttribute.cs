using System;

namespace Caldazo.Sngpc.App.Sections.Common.Attributes
{
    /// <summary>
    /// Esse atributo deverá ser utilizado nas propriedades de uma classe herdada de <see cref="AbstractBindingList{T}"/>
    /// que representam o sub-grid de uma tabela e deve ser utilizado em substituição da propriedade <see cref="GridChildrenAttribute"/>.
    /// A diferença de <see cref="GridChildrenAttribute"/> (e também da propriedade <see cref="DataGridViewAutoSizeColumnMode.Fill"/>)
    /// é que com esse atributo, a largura das colunas dentro do sub-grid é igual a largura de seu respectivo grid PAI.
    /// </summary>
    internal class GridContentWidthAttribute : Attribute
    {
    }
}
