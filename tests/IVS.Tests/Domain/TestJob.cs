/*
 * Supplies the job XML the domain tests load: a fixed job held inline and the factory default job
 * read from disk. In the inline job, elements point at each other through paramId and paramRefKey.
 * The att group's tree item and the iar tree item both refer to recipe 20, the success event
 * refers to message 40, and the message's channel reference refers to channel 50. Tests edit this
 * text by exact string replacement before parsing, so changing those fragments changes what the
 * tests load.
 */
using System;
using System.IO;
using System.Text;

namespace IVS.Tests.Domain
{
    /// <summary>
    /// A job as a device sends it: one acquisition recipe, one TCP server channel, one input, one
    /// output, two LEDs and a presentation analysis whose success event sends a one-field message
    /// on the channel.
    /// </summary>
    internal static class TestJob
    {
        /// <summary>
        /// Each call returns a new byte array, so a test can alter or wrap its copy without
        /// affecting another test. Several tests decode it, replace exact fragments such as the
        /// encoder type, the analysis type and the success event opening tag, and encode it again.
        /// A replacement that no longer matches leaves the text unchanged, and the test then loads
        /// the unedited job.
        /// </summary>
        internal static byte[] Xml()
        {
            // UTF-8 matches the encoding named in the XML declaration, so the parser reads the
            // bytes as declared.
            return Encoding.UTF8.GetBytes(Text);
        }

        /// <summary>
        /// The factory job the program ships (Templates/DefaultJob.xml beside the tests).
        /// </summary>
        internal static byte[] DefaultXml()
        {
            // The path is built from the test binaries' base directory rather than the working
            // directory, so the template must sit beside the test assembly. If the file is
            // missing, File.ReadAllBytes throws and every test using this job fails.
            return File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Templates", "DefaultJob.xml"));
        }

        /// <summary>
        /// The XML declaration must be the very first characters of the document, so the verbatim
        /// string opens directly with it. Attributes use single quotes, so the verbatim literal
        /// needs no doubled quotes. The tests' Load validates the text against the embedded job
        /// schema before parsing, so any added element must fit where the schema allows it. The
        /// exposure time of 500 in the cropping region is the value a test reads and then changes
        /// to 800.
        /// </summary>
        private const string Text = @"<?xml version='1.0' encoding='utf-8'?>
            <job xsi:noNamespaceSchemaLocation='JobSchema.xsd' xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance'>
              <jobschemaversion><value>1.0.0</value></jobschemaversion>
              <devicemodel><value>StandIn:M100</value></devicemodel>
              <deviceid><value>0</value></deviceid>
              <jobname><value>Test job</value></jobname>
              <task paramId='1'>
                <operatingmode paramId='2'>
                  <generalopmodesettings paramId='3'>
                    <opmodetype><value>0</value></opmodetype>
                    <groupselectioncriteria><value>0</value></groupselectioncriteria>
                    <clusteroperatingmode><value>1</value></clusteroperatingmode>
                    <autotriggeringstatus><value>1</value></autotriggeringstatus>
                    <imageacquisitionbuffersize><value>4</value></imageacquisitionbuffersize>
                    <attgroups paramId='4'>
                      <attgrouplabel><value>Group 0</value></attgrouplabel>
                      <attgroupsselection paramId='5' />
                      <atttreeitem paramId='6' paramRefKey='20' />
                    </attgroups>
                  </generalopmodesettings>
                  <acquisitiontrigger paramId='7'>
                    <internaltriggerdelay><value>0</value></internaltriggerdelay>
                  </acquisitiontrigger>
                  <readingphaseon paramId='8' />
                  <readingphaseoff paramId='9'>
                    <internaltrigger paramId='10'>
                      <triggers />
                    </internaltrigger>
                  </readingphaseoff>
                </operatingmode>
                <att paramId='11'>
                  <imageacquisitionsettings paramId='12'>
                    <imageacquisitionrecipe paramId='20'>
                      <croppingregionsorientation><value>0</value></croppingregionsorientation>
                      <focuslevel><value>50</value></focuslevel>
                      <internallighting paramId='21'>
                        <internallightingmode><value>1</value></internallightingmode>
                        <ledgroup><value>0</value></ledgroup>
                        <ledchainstobeenabled><value>0</value><value>1</value><value>2</value><value>3</value></ledchainstobeenabled>
                      </internallighting>
                      <croppingregion paramId='22'>
                        <exposuretime><value>500</value></exposuretime>
                        <gain><value>1</value></gain>
                        <gainincreasing><value>0</value></gainincreasing>
                        <imagepolarity><value>0</value></imagepolarity>
                        <imagebinning><value>1</value></imagebinning>
                        <imagesubsampling><value>1</value></imagesubsampling>
                        <pixelburstlength><value>0</value></pixelburstlength>
                        <linespeed><value>0</value></linespeed>
                        <coderesolution><value>0.2</value></coderesolution>
                        <croppingregionroi paramId='23'>
                          <crlocation paramId='24'>
                            <x><value>0</value></x>
                            <y><value>0</value></y>
                          </crlocation>
                          <size paramId='25'>
                            <width><value>1280</value></width>
                            <height><value>960</value></height>
                          </size>
                        </croppingregionroi>
                      </croppingregion>
                    </imageacquisitionrecipe>
                  </imageacquisitionsettings>
                  <abstracttasktree paramId='13'>
                    <iartreeitem paramId='14' paramRefKey='20'>
                      <generalattsettings paramId='15'>
                        <processingmode><value>0</value></processingmode>
                        <atttree paramId='16' />
                      </generalattsettings>
                    </iartreeitem>
                  </abstracttasktree>
                </att>
                <resultanalysis paramId='30'>
                  <noreadmode><value>0</value></noreadmode>
                  <multiplereadmode><value>0</value></multiplereadmode>
                  <partialreadmode><value>1</value></partialreadmode>
                  <resultexpression />
                  <cangeneratepartialread><value>false</value></cangeneratepartialread>
                  <cangeneratemultipleread><value>false</value></cangeneratemultipleread>
                  <collectionmode><value>0</value></collectionmode>
                  <terminateonfirstgoodresult><value>true</value></terminateonfirstgoodresult>
                  <useoperandpriority><value>false</value></useoperandpriority>
                  <analysismode><value>0</value></analysismode>
                  <analysistype paramId='31'>
                    <antype><value>2</value></antype>
                    <resultpresentation paramId='32'>
                      <successevent paramId='33' paramRefKey='40' />
                    </resultpresentation>
                  </analysistype>
                  <expression paramId='34' />
                </resultanalysis>
                <outputdataformat paramId='35'>
                  <generaldataformatsettings paramId='36'>
                    <customaimidentifiers paramId='37' />
                  </generaldataformatsettings>
                  <outputmessage paramId='40'>
                    <collectionseparator />
                    <messagefield paramId='41'>
                      <fillingmode><value>1</value></fillingmode>
                      <fillingpattern />
                      <fieldlength><value>0</value></fieldlength>
                      <fieldJustification><value>0</value></fieldJustification>
                      <fieldtype paramId='42'>
                        <customfieldtype paramId='43'>
                          <fieldstring><value>T0s=</value></fieldstring>
                          <genericcuttingtype paramId='44' />
                        </customfieldtype>
                      </fieldtype>
                    </messagefield>
                    <outputchannelreference paramId='45' paramRefKey='50' />
                  </outputmessage>
                </outputdataformat>
                <channels paramId='46'>
                  <tcpserverchannel paramId='50'>
                    <channelname><value>tcpserverchannel0</value></channelname>
                    <localport><value>51000</value></localport>
                  </tcpserverchannel>
                </channels>
                <fieldbus paramId='47' />
                <inputgeneralsettings paramId='48'>
                  <debouncingtime><value>5</value></debouncingtime>
                </inputgeneralsettings>
                <inputinstance paramId='60'>
                  <physicalid><value>Input1</value></physicalid>
                  <inputdebouncingtime><value>5</value></inputdebouncingtime>
                </inputinstance>
                <outputinstance paramId='61'>
                  <physicalid><value>Output1</value></physicalid>
                  <outputname><value>Output1</value></outputname>
                  <localoutputmode><value>0</value></localoutputmode>
                  <risingedgeevent paramId='62'>
                    <internaltrigger paramId='63'><triggers /></internaltrigger>
                  </risingedgeevent>
                  <fallingedgeevent paramId='64'>
                    <internaltrigger paramId='65'><triggers /></internaltrigger>
                  </fallingedgeevent>
                </outputinstance>
                <ledinstance paramId='66'>
                  <physicalid><value>Led_Status</value></physicalid>
                  <outputname><value>Status</value></outputname>
                  <risingedgeevent paramId='67'>
                    <internaltrigger paramId='68'><triggers /></internaltrigger>
                  </risingedgeevent>
                  <fallingedgeevent paramId='69'>
                    <internaltrigger paramId='70'><triggers /></internaltrigger>
                  </fallingedgeevent>
                </ledinstance>
                <ledinstance paramId='71'>
                  <physicalid><value>Led_Good</value></physicalid>
                  <outputname><value>GoodRead</value></outputname>
                  <risingedgeevent paramId='72'>
                    <internaltrigger paramId='73'><triggers /></internaltrigger>
                  </risingedgeevent>
                  <fallingedgeevent paramId='74'>
                    <internaltrigger paramId='75'><triggers /></internaltrigger>
                  </fallingedgeevent>
                </ledinstance>
                <sensors paramId='80'>
                  <encodersensor paramId='81'>
                    <encodertype><value>1</value></encodertype>
                    <encodersteps><value>1</value></encodersteps>
                    <encodermaxspeed><value>1000</value></encodermaxspeed>
                  </encodersensor>
                  <presencesensor paramId='82' />
                </sensors>
                <imagesdispatcher paramId='83' />
                <custom paramId='84'>
                  <customparameter1><value>0</value></customparameter1>
                  <customparameter2><value>0</value></customparameter2>
                  <customparameter3><value>0</value></customparameter3>
                </custom>
              </task>
            </job>";
    }
}
