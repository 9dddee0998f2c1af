using System;
using Ralvidor.Essentials;
using Ralvidor.CommonData;
using Ralvidor.ObsaNor.Depository;


namespace Ralvidor.ObsaNor
{
	/// <summary>Декларация метода интерпретации процесса чтения данных из внутренней памяти объекта Данные.</summary>
	/// <param name="DummyDataSource">Источник потока данных, для которого производится чтение известных исследуемых пользователю данных.</param>
	/// <param name="Tic">Отсчетная единица измерения времени позиционироания конца чтения.</param>
	/// <param name="Mode">Количество отсчетных единиц измерения времени интерпретируемого интервала.</param>
	public delegate Boolean ReadViewDataMethod(DataSource DummyDataSource, Int64 Tic, DataReadMode Mode);
}
