/*
 * Defines the contract for an import plugin: it names its file format and suffix, and turns import
 * data into section data with a result message.
 */
using System;
using System.Collections.Generic;
using SyvoLia.Baseclasses;

namespace PelviNor
{
    public enum ImportMethodEnum { OneSectionPerLayer, AsFoundRoutes, OneSectionOnly };
    public interface IMDCPlugin{
		List<SyvoLia.Baseclasses.SectionData> OpenData(ImportData importData, Dictionary<string,Guid> layerDictionary, CommandHandler handler, ProgressClass progressWindow, out string resultMessage);

		string FileFormatName{get;}
		
		string FileFormatSuffix{get;}


	}
}
