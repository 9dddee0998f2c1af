/*
 * Numbers electrode and channel slots. Several names are aliases with the same value, so a name
 * always gives one number, but a number cannot give back a single name.
 */
namespace Ralvidor.Converters.WinEEG
{
    enum EEGRUID
    {
        Fp1     = 0,    
        Fp2     = 1,    
        F7      = 2,    
        F3      = 3,    
        Fz      = 4,    
        F4      = 5,    
        F8      = 6,    
        T3      = 7,    
        C3      = 8,    
        Cz      = 9,    
        C4      = 10,   
        T4      = 11,   
        T5      = 12,   
        P3      = 13,   
        Pz      = 14,   
        P4      = 15,   
        T6      = 16,   
        O1      = 17,   
        O2      = 18,   
        /// <summary>
        /// Values 19, 20, 21 and 25 to 30 each carry two or three names; 21 is Cb, FCz and Nz at
        /// once, so ToString on (EEGRUID)21 returns only one of them.
        /// </summary>
        Pg1     = 19,   
        FT7      = 19,   
        Pg2     = 20,   
        FC3      = 20,   
        Cb      = 21,   
        FCz      = 21,   
        Nz      = 21,   
        Oz      = 22,   
        Fpz     = 23,   
        FC4     = 24,   
        Ad2     = 25,   
        FT8      = 25, 
        Ad3     = 26,   
        TP7      = 26,  
        Ad4     = 27,       
        CP3      = 27,    
        Ad5     = 28,       
        CPz      = 28,    
        Ad6     = 29,       
        CP4      = 29,    
        Ad7     = 30,        
        TP8      = 30,   
        Ad8     = 31,        
        Ref     = 32,   
        Av      = 33,       
        AvL     = 34,       
        AvR     = 35,       
        A1      = 36,       
        A2      = 37,       
        AA      = 38,      
        AvW     = 39,       
        Bio1    = 40,       
        Bio2    = 41,       
        ECG     = 42,           
        /// <summary>
        /// Bio3 is set to ECG, so both equal 42.
        /// </summary>
        Bio3= ECG,
        Bio4    = 43,           
        Bio5    = 44,           
        Bio6    = 45,           
        Bio7    = 46,           
        Bio8    = 47,           
        /// <summary>
        /// Values 48 to 80 have no name, but casting such a number still succeeds and gives an
        /// unnamed value.
        /// </summary>
        LABEL   = 81,           

    };
}
