namespace Ralvidor.Converters.WinEEG
{
    /// <summary>
    /// Values are stored numerically in files, so existing numbers must never change.
    /// </summary>
    public enum EEGResourceVersion
    {
        /// <summary>
        /// Буквы вначале класса с текущими зачениями
        /// Fs   - изначальная частота выборки сигналов 
        /// K    - коэфициент, пересчета результатов записанных в USB устройстве 
        ///        с регистрацией полного спектра биопотенциалов
        /// Amp  - коэфициент усиления
        /// Irng - Диапазон входного сигнала
        /// 
        /// Симолы в конце класса 
        /// W - (Wideband)    - Регистрация полного спектра, ПФ = 0.01 Гц
        /// N - (Narrowband)  - Регистрация полного спектра, ПФ = 0.16 Гц
        /// W_M - (Wideband)   - Регистрация полного спектра c возможностью изменения Фильтра высоких частот при записи (!!!!! 603 устройство)
        /// N_M - (Narrowband) - Регистрация полного спектра c возможностью изменения Фильтра высоких частот при записи (!!!!! 603 устройство)
        /// PSR - режим НПП с регистрация сигнала полного спектра для АЦП и РПВ
        /// DC  - (Direct Current) - регистрация сигнала полного спектра без возможности настройки  ПФ при записи
        /// AC10_32 - (Alternating Current) - регистрация сигнала с полосой пропускания 10-32 Гц без возможности настройки  НЧ-Фильтра при записи
        /// </summary>
        ///
        //Ralvidor-EEG stand-alone system
        EEG_VERSION_MIT201_NB     =16, //MIT-EEG 201 Narrowband   |  Spectra:  0.16 ... 37 Hz    
        /// <summary>
        /// Values 16 to 19 run consecutively; the mobile group below starts at 21 and skips 20 and
        /// 24.
        /// </summary>
        EEG_VERSION_MIT201_WB     =17, //MIT-EEG 201 Wideband     |  Spectra:  0.01 ... 37 Hz    
        EEG_VERSION_MIT201_WB_M   =18, //MIT-EEG 201 Wideband_M   |  Spectra:  0.01 ... 37 Hz 
        EEG_VERSION_MIT201_NB_M   =19, //MIT-EEG 201 Narrowband_М |  Spectra:  0.16 ... 37 Hz  

        //Ralvidor-EEG-mobile stand-alone system
        EEG_VERSION_MIT_DC      = 21,  //MIT-EEG DC
        EEG_VERSION_MIT201_WB_PSR = 22,//MIT-EEG 201 PSR Wideband    | Spectra:  0.01 ... 37 Hz  
        EEG_VERSION_MIT201_NB_PSR = 23,//Mit-EEG 201 PSR Narrowband  | Spectra:  0.16 ... 37 Hz  
        /// <summary>
        /// Values 27 and 31 are skipped in this group.
        /// </summary>
        EEG_VERSION_MIT_DC_28_4   = 25,  //RALVIDOR_EEG_DC_28_4
        EEG_VERSION_MIT_AC10_32   = 26,  //RALVIDOR_EEG_AC10_32
        EEG_VERSION_MIT_DC_33   =   28,  //RALVIDOR_EEG_DC_33
        EEG_VERSION_MIT_AC10_33   = 29,  //RALVIDOR_EEG_AC10_33
        EEG_VERSION_MIT_DC_24_8   = 30,  //RALVIDOR_EEG_DC_24_8

        //Ralvidor-EEG stand-alone system
        EEG_VERSION_EEG_MONITOR = 32,    //RALVIDOR_EEG_МОНИТОР
        /// <summary>
        /// 34 and 35 are unused between this group and the 201 MOBILE group.
        /// </summary>
        EEG_VERSION_NIADC       = 33,    //NI_ADC

        //Ralvidor-EEG 201 MOBILE system | USB only
        EEG_VERSION_MIT201M_WB  = 36,    //MIT-EEG 201 MOBILE Wideband  |  Spectra:  0.01 ... 37 Hz    
        EEG_VERSION_MIT201M_NB  = 37,    //MIT-EEG 201 MOBILE Narrowband  |  Spectra:  0.16 ... 37 Hz    

        //Ralvidor-EEG 201 MINI-3 system |USB only
        EEG_VERSION_MIT201M3_WB = 38,   //Ralvidor-EEG 201 MINI-3 , USB only | Spectra:  0.01 ... 37 Hz
        EEG_VERSION_MIT201M3_NB = 39,   //Ralvidor-EEG 201 MINI-3 , USB only | Spectra:  0.16 ... 37 Hz

        //Smart-EEG system
        EEG_VERSION_SMART_92  =  40,    //Smart-EEG 92
        EEG_VERSION_202L_71_1 =  41,    //Smart-EEG 71 Rev_1
        EEG_VERSION_202L_70   =  42,    //Smart-EEG 70
        EEG_VERSION_202L_71_2 =  43,    //Smart-EEG 71 Rev_2
        EEG_VERSION_202L_74   =  44,    //Smart-EEG 74
        EEG_VERSION_201BT_94_95 = 45,   //Smart-EEG 94_95 
        EEG_VERSION_SMART_96 =  46,       //Smart-EEG 96
        EEG_VERSION_SMART_64_MSCAP =  47,       //Smart-EEG 64_MSCAP
        EEG_VERSION_SMART_64_WAVEG = 48,//Smart-EEG 64_WAVEGUARD

        /// <summary>
        /// Shares the value 48 with the last member; raise it whenever a higher version code is
        /// added, since it marks the upper bound.
        /// </summary>
        EEG_VERSION_MAX =  48,


        ///////////////////
        // Categorization:
        ///////////////////
        /* 201 version/proto:  { 16 17 40 45 46 } */
        /* 202 version/proto:  { 21 25 26 28 29 30 32 33 41 42 43 44 47 48 } */
        /* 201 CAPS-version/proto:  { 18 19 22 23 36 37 38 39 } */

    }
}
