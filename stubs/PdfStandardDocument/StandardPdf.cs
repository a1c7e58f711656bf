// Stand-in for the PdfStandardDocument library: data sheets of articles as a PDF file.
using System;
using System.Collections.Generic;
using PdfStandardDocument;
using Structure;

namespace PdfStandardDocument
{
    public class StandardPdf
    {
        public StandardPdf(string ignoreLampRule, string ignoreLampRuleLogic, string ignoreGroupName, string excludeGroupName, string ignoreLampDataRuleGroups, string ignoreLampDataRuleExcludeGroups)
        {
        }

        public Translation Translation { get; set; }
        public string Font { get; set; }

        public void CreatePdf(List<Article> articles, int lcid, DBA dba, string file, ManuInfoFallback fallback)
        {
            throw new NotImplementedException();
        }
    }
}
