<?xml version="1.0" encoding="UTF-8"?>
<!-- Stand-in for the ISO Schematron XSLT 2.0 stylesheet that the host installs beside its rules:
     turns each sch:assert into a check that writes an svrl:failed-assert where its test fails. -->
<xsl:stylesheet version="2.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:o="urn:o"
    xmlns:sch="http://purl.oclc.org/dsdl/schematron" xmlns:svrl="http://purl.oclc.org/dsdl/svrl"
    exclude-result-prefixes="sch">
  <xsl:namespace-alias stylesheet-prefix="o" result-prefix="xsl"/>
  <xsl:template match="/">
    <o:stylesheet version="2.0">
      <o:template match="/">
        <svrl:schematron-output>
          <xsl:for-each select="//sch:rule/sch:assert">
            <o:for-each select="//{../@context}">
              <o:if test="not({@test})">
                <svrl:failed-assert test="{@test}" location="{{path()}}">
                  <svrl:text><xsl:value-of select="."/></svrl:text>
                </svrl:failed-assert>
              </o:if>
            </o:for-each>
          </xsl:for-each>
        </svrl:schematron-output>
      </o:template>
    </o:stylesheet>
  </xsl:template>
</xsl:stylesheet>
