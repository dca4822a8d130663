#!/usr/bin/env bash
# Installs, as root on Debian 12, what EDI管理工具 and its tests need: Mono with WinForms and CJK encodings, Xvfb,
# a CJK font, the zh_CN.GB2312 locale, and CUPS with the cups-pdf virtual printer "PDF" as the default printer
# (each job lands as a PDF in $HOME/PDF). The .NET SDK (dotnet) builds it.
set -euo pipefail
export DEBIAN_FRONTEND=noninteractive
apt-get update
apt-get install -y --no-install-recommends mono-devel libmono-system-windows-forms4.0-cil libmono-webbrowser4.0-cil \
    libmono-i18n-cjk4.0-cil libmono-system-xml-linq4.0-cil xvfb xauth fonts-wqy-zenhei locales python3 \
    cups printer-driver-cups-pdf poppler-utils
localedef -i zh_CN -f GB2312 zh_CN.GB2312
service cups start
until lpstat -r | grep -q "is running"; do sleep 0.5; done
lpadmin -p PDF -E -v cups-pdf:/ -m lsb/usr/cups-pdf/CUPS-PDF_opt.ppd -o printer-is-shared=no
cupsenable PDF
cupsaccept PDF
lpadmin -d PDF
