/*
 * Holds extra data for one IngredientId: Name, Abbreviation, Type, Cost, an RGB triple, two
 * weights and a Priority, with no factory defaults.
 */
using System;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.ImportExport.Selvera
{
    public class SelveraIngredientExtra : ModelBase
    {
     
 

        public string IngredientId { get; set; }	


        public string Name { get; set; }	


        public string Abbreviation { get; set; }	
        public string Type { get; set; }
     
        public double Cost { get; set; }	
          
        /// <summary>
        /// Red, Green and Blue are ints; the type itself sets no range on them.
        /// </summary>
        public int Red { get; set; }	
         
        public int Green { get; set; }	
          
        public int Blue { get; set; }	
           
        public double Weight { get; set; }	
          

        public double BaseWeight { get; set; }	
      

        public double Priority { get; set; }	






    }


}
