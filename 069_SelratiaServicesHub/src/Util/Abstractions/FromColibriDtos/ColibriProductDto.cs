/*
 * Mutable holder for a product: its template id, name, template name and list of
 * ColibriIngredientDto items. The ingredient list is stored by reference as passed, with no null
 * check.
 */
using System;
using System.Collections.Generic;

namespace Selratia.Services.Hub.Util.Abstractions.FromColibriDtos
{
  public class ColibriProductDto
  {
    public Guid ProductTemplateOid { get; set; }
    public IList<ColibriIngredientDto> Ingredients { get; set; }
    public string Name { get; set; }
    public string TemplateName { get; set; }

    public ColibriProductDto(Guid productTemplateOid, IList<ColibriIngredientDto> ingredients, string name, string templateName)
    {
      ProductTemplateOid = productTemplateOid;
      Ingredients = ingredients;
      Name = name;
      TemplateName = templateName;
    }
  }
}
