// Migración 04/12/2017
using UnityEngine;

public class IndexesScript : MonoBehaviour
{
	
	/// <summary>
	/// Sets GameState.ActiveUserUnit from a page index using page ranges for age 1 and age 2. Other
	/// ages, negative pages and age-2 pages above 69 leave the unit unchanged. Example: age 1, page
	/// 30 falls in 28 to 37, so the unit becomes 4.
	/// </summary>
	public void getUnitForPage(int page){
	
		/**
		 * AGE 1 
		 **/ 
		if(GameState.Instance.ActiveUserAge == 1){
			
			if(page <= 7 && page >=0){
				/**
				 * 7 para ocultar la pantalla de arranque
				 **/ 
				GameState.Instance.ActiveUserUnit = 0 ;	
				
			}else if (page <= 13 && page >=8){
				GameState.Instance.ActiveUserUnit = 1 ;	
				
			}else if (page <= 19 && page >=14){
				GameState.Instance.ActiveUserUnit = 2 ;	
				
			}else if (page <= 27 && page >=20){
				GameState.Instance.ActiveUserUnit = 3 ;	
				
			}else if (page <= 37 && page >=28){
				GameState.Instance.ActiveUserUnit = 4 ;	
				
			}else if (page <= 43 && page >=38){
				GameState.Instance.ActiveUserUnit = 5 ;	
				
			}else if (page <= 53 && page >=44){
				GameState.Instance.ActiveUserUnit = 6 ;	
				
			}else if (page <= 63 && page >=54){
				GameState.Instance.ActiveUserUnit = 7 ;	
				
			}else if (page <= 85 && page >=64){
				GameState.Instance.ActiveUserUnit = 8 ;	
				
			}else if (page >= 86){
				GameState.Instance.ActiveUserUnit = 9 ;	
				
			}
		
		}
		/**
		 * AGE 2 
		 **/ 
		if(GameState.Instance.ActiveUserAge == 2){
			
			if(page <= 7 && page >=0){
				GameState.Instance.ActiveUserUnit = 0 ;	
				
			}else if (page <= 17 && page >=8){
				GameState.Instance.ActiveUserUnit = 1 ;	
				
			}else if (page <= 29 && page >=18){
				GameState.Instance.ActiveUserUnit = 2 ;	
				
			}else if (page <= 39 && page >=30){
				GameState.Instance.ActiveUserUnit = 3 ;	
				
			}else if (page <= 47 && page >=40){
				GameState.Instance.ActiveUserUnit = 4 ;	
				
			}else if (page <= 55 && page >=48){
				GameState.Instance.ActiveUserUnit = 5 ;	
				
			}else if (page <= 69 && page >=56){
				GameState.Instance.ActiveUserUnit = 6 ;	
				
			}
		}
		
	}
	
	
	/// <summary>
	/// Returns the first page of each unit's range, the reverse of getUnitForPage. Example: age 2,
	/// unit 3 gives 30, which getUnitForPage maps back to 3. Unknown units or ages return 0, the
	/// same page as unit 0.
	/// </summary>
	public int getPageForUnit(int unit){
		
		if (GameState.Instance.ActiveUserAge == 1) {
			
			switch (unit) {
				
			case 0:
				
				return 0;
				
			case 1:
				
				return 8;
				
			case 2:
				
				return 14;
				
			case 3:
				
				return 20;
				
			case 4:				
				
				return 28;
				
			case 5:
				
				return 38;
				
			case 6:
				
				return 44;
				
			case 7:
				
				return 54;
				
			case 8:
				
				return 64;
				
			case 9:
				
				return 86;
			}
			
		} else if (GameState.Instance.ActiveUserAge == 2) {
			
			switch (unit) {
				
			case 0:
				
				return 0;
				
			case 1:
				
				return 8;
				
			case 2:
				
				return 18;
				
			case 3:
				
				return 30;
				
			case 4:			
				
				return 40;
				
			case 5:
				
				return 48;
				
			case 6:
				
				return 56;
			}
			
		}
		
		return 0;
		
	}
	
	
	/// <summary>
	/// Tab color for ages 1 and 2; every other age gets opaque black. Channels are divided by 255
	/// because Color takes floats from 0 to 1.
	/// </summary>
	public static Color getPestanyaColor(){
		
		switch(GameState.Instance.ActiveUserAge){
			
		case 1:
			
			return new Color(241f/255f,236f/255f,210f/255f,255f/255f);
			
		case 2:
			
			return new Color(0/255f,119f/255f,162f/255f,255f/255f);
			
		}
		
		return new Color(0f,0f,0f,255f/255f);
		
	}



	/// <summary>
	/// Same per-age pattern as above, covering ages 1 to 6, with opaque black as the fallback.
	/// </summary>
	public static Color getPestanyaColor2(){
		
		switch(GameState.Instance.ActiveUserAge){
			
		case 1:
			
			return new Color(0f/255f,126f/255f,118f/255f,1f);
			
		case 2:

			return new Color(176f/255f,105f/255f,122f/255f,1f);
			
		case 3:
			
			return new Color(7f/255f,135f/255f,147f/255f,1f);
			
		case 4:
			
			return new Color(92f/255f,139f/255f,54f/255f,1f);
			
		case 5:
			
			return new Color(211f/255f,163f/255f,101f/255f,1f);
			
		case 6:
			
			return new Color(84f/255f,171f/255f,176f/255f,1f);
			
		}
		
		return new Color(0f,0f,0f,255f/255f);
		
		
	}	
	/// <summary>
	/// Per-age color for ages 1 to 6. Age 2 returns the same color as getPestanyaColor2 does for
	/// age 2.
	/// </summary>
	public static Color getColorJuego1(){
		
		switch(GameState.Instance.ActiveUserAge){
			
		case 1:
			
			return new Color(115f/255f,178f/255f,173f/255f,1f);
			
		case 2:
			
			return new Color(176f/255f,105f/255f,122f/255f,1f);

		case 3:

			return new Color(36f/255f,182f/255f,198f/255f,1f);
			
		case 4:
			
			return new Color(125f/255f,162f/255f,94f/255f,1f);

		case 5:

			return new Color(220f/255f,181f/255f,132f/255f,1f);

		case 6:

			return new Color(118f/255f,188f/255f,192f/255f,1f);
		}
		
		return new Color(0f,0f,0f,255f/255f);
		
		
	}	
	
	/// <summary>
	/// For each age, every channel is higher than in getColorJuego1, giving a lighter tone of the
	/// same family.
	/// </summary>
	public static Color getColorJuego2(){
		
		switch(GameState.Instance.ActiveUserAge){

		case 1:

			return new Color(209f/255f,236f/255f,235f/255f,1f);
			
		case 2:

			return new Color(239f/255f,225f/255f,228f/255f,1f);
			
		case 3:

			return new Color(211f/255f,240f/255f,244f/255f,1f);
			
		case 4:

			return new Color(222f/255f,232f/255f,215f/255f,1f);
			
		case 5:

			return new Color(246f/255f,237f/255f,224f/255f,1f);
			
		case 6:

			return new Color(200f/255f,228f/255f,230f/255f,1f);
		}
		
		return new Color(0f,0f,0f,255f/255f);
	}

	/// <summary>
	/// Answer count by age group and current unit. Ages below 2, including 0 and negatives, use the
	/// first table and all others use the second. Units outside 0 to 14, including the -1 set at
	/// load, keep the default of 5. Example: age 1, unit 6 gives 8; age 2, unit 6 gives 10.
	/// </summary>
	public static int numRespuestas () {
		int respuestas = 5;
		//edad1.
		if (GameState.Instance.ActiveUserAge < 2) {
			switch (GameState.Instance.ActiveUserUnit) {
			case 0:
			case 1:
			case 2:
			case 3:
			case 4:
				respuestas = 5;
                break;
            case 5:
			case 6:
				respuestas = 8;
                break;
			case 7:
			case 8:
			case 9:
            case 10:
            case 11:
            case 12:
            case 13:
            case 14:
            respuestas = 10;
                break;
            default:
                break;
            }
        } else {
            switch (GameState.Instance.ActiveUserUnit) {
            case 0:
            case 1:
            case 2:
            case 3:
            case 4:
                respuestas = 5;
                break;
            case 5:
            case 6:
                respuestas = 10;
                break;
            case 7:
            case 8:
            case 9:
            case 10:
            case 11:
            case 12:
            case 13:
            case 14:
                respuestas = 11;
                break;
            default:
                break;
            }
        }
        return respuestas;

        }
}
